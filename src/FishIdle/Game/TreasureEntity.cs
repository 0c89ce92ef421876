/*
 * A floating reward in the game loop. InitGamePlay reads its hit budget from the debug config,
 * places it on the grid, loads a prefab view for treasureType, builds a state machine with Spawn,
 * Idle, Hitted and Destroy, and starts in Spawn. Update drives that machine each tick, while
 * TakeHit and IsHitFished count hits down to zero.
 */
using DORLABEX.Logging;

namespace FishIdle.Game
{
    public sealed class TreasureEntity : GameObjectEntity
    {
        public   FloatingRewardType                                          treasureType;
        public   TreasureView                                                view;
        public   StateMachine<TreasureEntity, BaseTreasureState, TreasureStateID> stateMachine;
        public   bool                                                        hittable;
        private  int hitCount;

        public TreasureEntity()
        {
            objectType = GameObjectType.Treasure;
        }

        public void InitGamePlay()
        {
            // With a configured hitCount of 3, IsHitFished turns true after three TakeHit calls.
            hitCount = gameLoop.debugConf.knockbackTreasureConf.hitCount;
            gameLoop.UpdateEntityGridCoord(this);
            InitGamePlayView();
            
            // The view is created before the state machine, so Spawn's Enter can play its
            // animation.
            stateMachine = new StateMachine<TreasureEntity, BaseTreasureState, TreasureStateID>();
            stateMachine.RegisterState(new TreasureState_Spawn(), TreasureStateID.Spawn, 0);
            stateMachine.RegisterState(new TreasureState_Idle(), TreasureStateID.Idle, 0);
            stateMachine.RegisterState(new TreasureState_Hitted(), TreasureStateID.Hitted, 0);
            stateMachine.RegisterState(new TreasureState_Destroy(), TreasureStateID.Destroy, 0);
            stateMachine.ChangeState(this, TreasureStateID.Spawn);
        }

        public override void InitGamePlayView()
        {
            // The prefab path is this prefix plus one name per treasure type; an unknown type is
            // logged and view stays unassigned.
            string resPath  = "Buff/Develop/";
            switch (treasureType)
            {
                case FloatingRewardType.Attack:
                    resPath += "Buff-Atk";
                    break;
                case FloatingRewardType.Range:
                    resPath += "Buff-Range";
                    break;
                case FloatingRewardType.Speed:
                    resPath += "Buff-Speed";
                    break;
                case FloatingRewardType.Fish:
                    resPath += "Buff-Fish";
                    break;
                case FloatingRewardType.Gem:
                    resPath += "Buff-Gem";
                    break;
                default:
                    SLog.Error("Invalid treasure type");
                    return;
            }
            
            var res = DL.Cache.CachedResources.Load<UnityEngine.GameObject>(resPath);
            if (res != null)
            {
                // The instance spawns at the entity's position and rotation and gets a
                // back-reference to this entity.
                var go = UnityEngine.Object.Instantiate(res, position, rotation);
                view   = go.GetComponent<TreasureView>();
                view.treasureEntity = this;
            }
            else
            {
                SLog.Error("buff prefab not found!");
            }
        }

        public override void Update()
        {
            stateMachine.Update(this);
        }
        
        public void TakeHit(int costCount = 1)
        {
            // Each call lowers the count by one and it can go below zero, in which case
            // IsHitFished stays true.
            hitCount -= 1;
        }


        public bool IsHitFished()
        {
            return hitCount <= 0;
        }
    }
}
