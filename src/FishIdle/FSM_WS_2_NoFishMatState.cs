/*
 * Waiting state for a workshop with no fish material. Enter shows the empty tip and subscribes to
 * data events, and Exit hides the tip and unsubscribes. When this workshop's fish material changes
 * and is positive, the machine moves on to FullProduct if the warehouse is full, or to Work
 * otherwise.
 */
using DORLABEX.Math;
using FishIdle.FSM;

namespace FishIdle
{
    public class FSM_WS_2_NoFishMatState : WS_BaseState, IState<FSM_WS_StateId>, IChangeState<FSM_WS_StateId>
    {
        public FSM_WS_StateId StateId { get; } = FSM_WS_StateId.NoFishMat;

        public FSM_WS_2_NoFishMatState(WSWorkCtr ctr) : base(ctr)
        {
        }

        public void Enter()
        {
            refs.tipContainer.gameObject.SetActive(true);
            refs.tipText.SetLable("没有鱼材了");
            refs.tipText.SetKey("D_world_null_1");
            AddEvents();

        }

        public void Update()
        {
        }

        public void Exit()
        {
            refs.tipContainer.gameObject.SetActive(false);
            RemoveEvents();
        }

        /// <summary>
        /// Changes in product or level are not handled here, so only a change in fish material can
        /// leave this state. A value that stays zero or negative keeps the machine waiting.
        /// </summary>
        protected override void OnWSFishMatChanged(int _wsId , HugeNum _value)
        {
            if (CheckId(_wsId))
                if(IsHavFishMat())
                {
                    if(IsProductFull())
                        ChangeState(FSM_WS_StateId.FullProduct);
                    else ChangeState(FSM_WS_StateId.Work);
                }
        }
    }
}
