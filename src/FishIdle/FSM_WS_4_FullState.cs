/*
 * Waiting state for a workshop whose warehouse is full. Enter shows the full tip, colours the
 * product number with the full colour and subscribes to events, and Exit reverses all three. It
 * leaves when a product or level change for this workshop means the warehouse is no longer full,
 * going to Work if fish material is left and to NoFishMat otherwise.
 */
using DORLABEX.Math;
using FishIdle.FSM;

namespace FishIdle
{
    public class FSM_WS_4_FullState : WS_BaseState, IState<FSM_WS_StateId>, IChangeState<FSM_WS_StateId>
    {
        public FSM_WS_StateId StateId { get; } = FSM_WS_StateId.FullProduct;

        public FSM_WS_4_FullState(WSWorkCtr ctr) : base(ctr)
        {
        }

        public void Enter()
        {
            refs.tipContainer.gameObject.SetActive(true);
            refs.tipText.SetLable("仓库满了");
            refs.tipText.SetKey("D_world_full_1");
            // Sets the product number to the full colour, which Exit restores to Color_Num on
            // every way out.
            refs.R_Numcolor = refs.ColorFull;
            AddEvents();
        }

        protected override void OnWSProductChanged(int _wsId , HugeNum _value)
        {
            if (CheckId(_wsId))
                if (!IsProductFull())
                {
                    if(IsHavFishMat())
                    ChangeState(FSM_WS_StateId.Work);
                    else ChangeState(FSM_WS_StateId.NoFishMat);
                }
        }

        /// <summary>
        /// A level change is handled because fullness comes from the table for the current level.
        /// It re-checks with the same rules as a product change.
        /// </summary>
        protected override void OnWSLevelChanged(int _wsId , int _lv)
        {
            if (CheckId(_wsId))
                if (!IsProductFull())
                {
                    if(IsHavFishMat())
                        ChangeState(FSM_WS_StateId.Work);
                    else ChangeState(FSM_WS_StateId.NoFishMat);
                }
        }

        public void Update()
        {
        }

        public void Exit()
        {
            RemoveEvents();
            refs.tipContainer.gameObject.SetActive(false);
            // Restoring the colour here covers both exits, to Work and to NoFishMat.
            refs.R_Numcolor = refs.Color_Num;
        }
    }
}
