/*
 * Treasure states. Spawn plays the appear animation for 2 s with hits off, Idle turns hits on, and
 * Hitted plays the knockback animation. From the view's completion callback, Hitted either returns
 * to Idle or plays the collect animation and ends in Destroy. Destroy unregisters the treasure
 * from the spawner and the map and destroys its GameObject.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle.Game
{
    /// <summary>
    /// Holds the state id that StateMachine compares and gives empty hooks for subclasses to
    /// override.
    /// </summary>
    public class BaseTreasureState : IBaseState<TreasureEntity, TreasureStateID>
    {
        protected TreasureStateID _stateID;

        public TreasureStateID stateID
        {
            get => _stateID;
            set => _stateID = value;
        }

        public BaseTreasureState(TreasureStateID stateID)
        {
            _stateID = stateID;
        }

        public virtual void Enter(TreasureEntity target)
        {
        }

        public virtual void Exit(TreasureEntity target)
        {
        }

        public virtual void Update(TreasureEntity target)
        {
        }
    }
    
    public class TreasureState_Destroy : BaseTreasureState
    {
        public TreasureState_Destroy()
            : base(TreasureStateID.Destroy)
        {
        }

        public override void Enter(TreasureEntity target)
        {
            // The spawner and map cell are updated before the view's GameObject is destroyed and
            // the reference dropped; view must still be set here.
            target.gameLoop.treasureSpawn.OnTreasureRemoved(target);
            target.gameLoop.ClearMapCell(target);
            target.hittable  = false;
            target.destroyed = true;
            Object.Destroy(target.view.gameObject);
            target.view      = null;
        }
    }

    public class TreasureState_Hitted : BaseTreasureState
    {
        /// <summary>
        /// Stored in Enter because the animation callbacks take no arguments; InitGamePlay builds
        /// new state objects for each treasure, so one instance serves one entity.
        /// </summary>
        private TreasureEntity treasureEntity;
        
        public TreasureState_Hitted()
            : base(TreasureStateID.Hitted)
        {
        }

        public override void Enter(TreasureEntity target)
        {
            treasureEntity = target;
            target.hittable = false;
            
            target.view.StopAnimation("Idle");
            target.view.KnockBackAnimationStop();
            target.view.GetTreasureAnimationStop();
            // If the view cannot start the knockback, the treasure returns to Idle from within
            // Enter.
            if (!target.view.TryKnockBackAnimation(KnockBackComplate))
            {
                target.stateMachine.ChangeState(target, TreasureStateID.Idle);
            }
        }

        public override void Exit(TreasureEntity target)
        {
            target.view.KnockBackAnimationStop();
            target.view.GetTreasureAnimationStop();
        }

        private void KnockBackComplate()
        {
            // After knockback, the treasure is collected if it landed out of range, on a blocked
            // grid cell, or with no hits left; otherwise it becomes hittable again through Idle.
            // If the collect animation cannot start, it also falls back to Idle.
            if (treasureEntity.gameLoop.fishMoveEnv.IsOutRange(treasureEntity.view.transform.position))
            {
                if (!treasureEntity.view.TryGetTreasureAnimation(GetTreasureComplate))
                {
                    treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Idle);
                }
                return ;
            }
            
            treasureEntity.gameLoop.fishMoveEnv.GetGridCoord(treasureEntity.view.transform.position, out var col, out var row);
            if (treasureEntity.gameLoop.fishMoveEnv.IsGridBlocked(col, row))
            {
                if (!treasureEntity.view.TryGetTreasureAnimation(GetTreasureComplate))
                {
                    treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Idle);
                }
                return;
            }

            if (treasureEntity.IsHitFished())
            {
                if (!treasureEntity.view.TryGetTreasureAnimation(GetTreasureComplate))
                {
                    treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Idle);
                }
                return;
            }
            
            treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Idle);
        }

        private void GetTreasureComplate()
        {
            // Destroy is entered first, then OnFloatingRewardDeath is emitted with the treasure's
            // type.
            treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Destroy);
            GlobalEvent.OnFloatingRewardDeath.Emit(treasureEntity.treasureType);
        }

        public override void Update(TreasureEntity target)
        {
        }
    }
    
    public class TreasureState_Idle : BaseTreasureState
    {
        public TreasureState_Idle()
            : base(TreasureStateID.Idle)
        {
        }

        public override void Enter(TreasureEntity target)
        {
            target.hittable = true;
            if (null != target.view)
            {
                target.view.PlayAnimation("Idle");
            }
        }

        public override void Exit(TreasureEntity target)
        {
        }

        public override void Update(TreasureEntity target)
        {
        }
    }
    
    public class TreasureState_Spawn : BaseTreasureState
    {
        private float _spawnAnimTime;

        public TreasureState_Spawn()
            : base(TreasureStateID.Spawn)
        {
        }

        public override void Enter(TreasureEntity target)
        {
            target.hittable = false;
            // Hits stay off for 2 s of game time; Update then moves to Idle, whose Enter turns
            // them on, and Exit stops the Spawn animation.
            _spawnAnimTime  = 2f;
            if (null != target.view)
            {
                target.view.PlayAnimation("Spawn");
            }
        }

        public override void Exit(TreasureEntity target)
        {
            if (null != target.view)
            {
                target.view.StopAnimation("Spawn");
            }
        }

        public override void Update(TreasureEntity target)
        {
            _spawnAnimTime -= target.gameLoop.deltaTime;
            if (_spawnAnimTime <= 0f)
            {
                target.stateMachine.ChangeState(target, TreasureStateID.Idle);
            }
        }
    }
}
