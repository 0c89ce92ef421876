/*
 * Factory state for an empty fish pool: entry subscribes the base events and shows the empty-pool
 * tip, and exit unsubscribes and hides it. When OnFCFishChanged sees a positive fish count, the
 * factory returns to Work.
 */
using DORLABEX.Math;
using DL.UnityExtensions;

namespace FishIdle
{
    public class FC_NoFishState : FC_BaseState, FSM.IState<FCStateId>
    {
        public FC_NoFishState(FactoryWorkCtr ctr) : base(ctr) { }

        public FCStateId StateId => FCStateId.NoFish;

        public void Enter()
        {
            AddEvents();
            refs.tipContainer.gameObject.SetActive(true);
            refs.tipText.SetLable("没有鱼了");
            refs.tipText.SetKey("D_world_null_2");
            // Makes sure the tip container carries a CanvasGroup, reusing one that is already
            // there.
            refs.tipContainer.GetOrAddComponent<UnityEngine.CanvasGroup>();
        }

        public void Update()
        {
            
        }

        public void Exit()
        {
            RemoveEvents();
            refs.tipContainer.gameObject.SetActive(false);
        }

        protected override void OnFCFishChanged()
        {
            if (playerData.FC_Fish.value > HugeNum.zero)
            {
                ChangeState(FCStateId.Work);
            }
        }
    }
}
