/*
 * Factory state for a full fish-material store. Entry hooks the base-class events, colours the
 * right-hand count with ColorFull and shows a localized tip, and Exit reverses all three. Its own
 * exit check runs in OnFCFishMaterialChanged.
 */
namespace FishIdle
{
    public class FC_FullFishMat : FC_BaseState, FSM.IState<FCStateId>
    {
        public FC_FullFishMat(FactoryWorkCtr ctr) : base(ctr) { }

        public FCStateId StateId => FCStateId.FullFishMat;

        public void Enter()
        {
            AddEvents();
            refs.R_Numcolor = refs.ColorFull;
            refs.tipContainer.gameObject.SetActive(true);
            refs.tipText.SetLable("仓库满了");
            refs.tipText.SetKey("D_world_full_1");
        }

        public void Update()
        {
            
        }

        public void Exit()
        {
            RemoveEvents();
            refs.R_Numcolor = refs.Color_Num;
            refs.tipContainer.gameObject.SetActive(false);
        }

        protected override void OnFCFishMaterialChanged()
        {
            // While the store is still full nothing happens. Once there is space, an empty fish
            // pool is routed to NoFish first, so this path never starts Work with no fish.
            if (!_factoryTable.IsFishMatFull())
            {
                if (playerData.FC_Fish.IsZeroOrNegative())
                {
                    ChangeState(FCStateId.NoFish);
                    return;
                }
                ChangeState(FCStateId.Work);
            }
        }
    }
}
