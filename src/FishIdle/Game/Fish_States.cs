/*
 * Runs each fish's behaviour as a set of state objects. A fish's state machine calls Enter when it
 * switches to a state, Update once per tick while that state is current, and Exit when it leaves.
 * States take time from target.gameLoop.deltaTime, move the fish by writing target.position or
 * target.rotation, and then set positionChanged or rotationChanged. Most states with an Update
 * body first call UpdateScope and switch to Hibernation when the fish is on screen while
 * offSafeArea is set. State objects keep timers and other fields between ticks, so Enter resets
 * them; JumpMath computes the arc that Knockback plays back.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace FishIdle.Game
{
    /// <summary>
    /// Base for every fish state: it stores the id that StateMachine.ChangeState compares to avoid
    /// re-entering the current state, and it gives empty Enter, Exit and Update so a subclass
    /// overrides only what it needs.
    /// </summary>
    public class BaseFishState : IBaseState<FishEntity, FishStateID>
    {
        protected FishStateID _stateID;

        public FishStateID stateID
        {
            get => _stateID;
            set => _stateID = value;
        }

        public BaseFishState(FishStateID stateID)
        {
            _stateID = stateID;
        }

        public virtual void Enter(FishEntity target)
        {
        }

        public virtual void Exit(FishEntity target)
        {
        }

        public virtual void Update(FishEntity target)
        {
        }
    }

    /// <summary>
    /// Steers the fish toward the boat until it is inside the move environment, on an unblocked
    /// grid cell whose MapCell already holds it or has free space, and then hands over to Idle.
    /// </summary>
    public class FishState_BackToSafeArea : BaseFishState
    {
        private Vector3 newDirection;

        private float maxSpeed;
        private float maxAccel;
        private float maxTurnSpeed;
        private float speed;
        private float deltaTime;
        private int   gridIndex;
        private MapCell mapCell;

        public FishState_BackToSafeArea()
            : base(FishStateID.BackToSafeArea)
        {
        }

        /// <summary>
        /// Caches the limits from target.conf for Update to use; speed restarts at zero so every
        /// return trip ramps up from rest.
        /// </summary>
        public override void Enter(FishEntity target)
        {
            maxSpeed      = target.conf.maxSwimSpeed;
            maxAccel      = target.conf.maxSwimAccel;
            maxTurnSpeed  = target.conf.maxTurnSpeed;
            speed         = 0f;
            newDirection  = (target.gameLoop.trfBoat.position - target.position).normalized;
        }

        public override void Exit(FishEntity target)
        {
        }

        public override void Update(FishEntity target)
        {
            target.UpdateScope(out var onScreen, out var offScreen);
            if (onScreen && target.offSafeArea)
            {
                target.ChangeState(FishStateID.Hibernation);
                return;
            }

            // The arrival test computes the cell index only when the position is in range, so an
            // out-of-range position is never used to index mapCells.
            if (!target.gameLoop.fishMoveEnv.IsOutRange(target.position))
            {
                target.gameLoop.UpdateEntityGridCoord(target);
                if (!target.gameLoop.fishMoveEnv.IsGridBlocked(target.gridCol, target.gridRow))
                {
                    // Row-major index: with gridCols 10, col 3 and row 2 give 2*10+3 = 23.
                    gridIndex = target.gridRow * target.gameLoop.fishMoveEnv.gridCols + target.gridCol;
                    mapCell   = target.gameLoop.mapCells[gridIndex];
                    // Stopping is allowed when the cell already contains this fish, or when
                    // HasFreeSpace reports room for it.
                    if (mapCell.Has(target) || mapCell.HasFreeSpace())
                    {
                        target.ChangeState(FishStateID.Idle);
                        return;
                    }
                }
            }
            
            // Not arrived yet: the direction is recomputed every tick from the boat's current
            // position, and y is zeroed so the fish only moves horizontally.
            deltaTime = target.gameLoop.deltaTime;
            newDirection       = (target.gameLoop.trfBoat.position - target.position).normalized;
            newDirection.y     = 0f;
            // Linear ramp: with maxAccel 4 and deltaTime 0.02, speed grows by 0.08 each tick until
            // it is clamped to maxSpeed.
            speed              += maxAccel * deltaTime;
            if (speed > maxSpeed)
                speed = maxSpeed;

            target.position += newDirection * (speed * deltaTime);
            target.positionChanged = true;

            // LookRotation is skipped for a zero vector, which happens when the fish and the boat
            // share x and z.
            if (newDirection != Vector3.zero)
            {
                // The Slerp factor is the fraction of the remaining turn covered this tick, e.g.
                // 0.02*5 = 0.1; Unity clamps values above 1 to the target rotation.
                target.rotation = Quaternion.Slerp(target.rotation, Quaternion.LookRotation(newDirection),
                    deltaTime    * maxTurnSpeed);
            }

            target.rotationChanged = true;
        }
    }
    
    /// <summary>
    /// Marks the fish dead, waits for the view's death animation if the view exists, and then moves
    /// on to Destroy.
    /// </summary>
    public sealed class FishState_Death : BaseFishState
    {
        public FishState_Death()
            : base(FishStateID.Death)
        {
        }

        public override void Enter(FishEntity target)
        {
            // The fish leaves its map cell on entry, before the animation starts.
            target.gameLoop.ClearMapCell(target);
            target.alive     = false;
            target.invincible = true;

            if (target.viewInited)
                target.view.PlayDeathAnimation();

            target.RemoveHpBar();
            // OnFishHitKilled is called from Enter, so it fires once per entry into this state
            // rather than on every tick.
            target.gameLoop.OnFishHitKilled();
        }

        public override void Exit(FishEntity target)
        {
        }

        public override void Update(FishEntity target)
        {
            // Without an initialized view there is no animation to wait for, so the fish goes on to Destroy.
            if (!target.viewInited || target.view.deathAnimationComplete)
            {
                target.stateMachine.ChangeState(target, FishStateID.Destroy);
            }
        }
    }


    /// <summary>
    /// Final teardown: Enter releases the map cell, movement, HP bar and view, and sets destroyed;
    /// Update has no transition, so the fish stays in this state.
    /// </summary>
    public sealed class FishState_Destroy : BaseFishState
    {
        public FishState_Destroy()
            : base(FishStateID.Destroy)
        {
        }

        public override void Enter(FishEntity target)
        {
            target.gameLoop.ClearMapCell(target);
            target.alive     = false;
            target.invincible = true;
            target.destroyed = true;
            target.movement.StopMove();
            target.RemoveHpBar();
            target.RemoveGamePlayView();
        }

        public override void Exit(FishEntity target)
        {
        }

        public override void Update(FishEntity target)
        {
        }
    }
    
    /// <summary>
    /// Keeps the base no-op Enter, Exit and Update, so this state neither moves the fish nor
    /// changes its state on its own.
    /// </summary>
    public class FishState_Evasion : BaseFishState
    {
        public FishState_Evasion()
            : base(FishStateID.Evasion)
        {
        }

        public override void Enter(FishEntity target)
        {
        }

        public override void Exit(FishEntity target)
        {
        }

        public override void Update(FishEntity target)
        {
        }
    }

    /// <summary>
    /// Move switches here after 3 s of blocked movement: the fish spins in place in one fixed
    /// direction and probes ahead every 0.04 s until both probes find no collision, then returns to
    /// Move.
    /// </summary>
    public sealed class FishState_FindWayout : BaseFishState
    {
        private float       _wayFindTimer;
        private bool        _clockWise;
        private Vector3     _eulerAngles;
        private Quaternion  _targetRotation;
        private float       _rotateSpeed;

        public FishState_FindWayout()
            : base(FishStateID.FindWayout)
        {
            // The spin direction is picked once per state instance, in the constructor, not on
            // each Enter; the int overload of Random.Range excludes the max, so this is an even
            // pick of 0 or 1.
            _clockWise = Random.Range(0, 2) == 1;
        }
        

        public override void Enter(FishEntity target)
        {
            // Plus or minus 60 degrees per second around the y axis.
            _rotateSpeed = 60f * (_clockWise ? 1f : -1f);
            target.movement.StopMove();
            _wayFindTimer = 0f;
            // Roll is cleared, pitch is kept from the current rotation, and only yaw advances in
            // Update.
            _eulerAngles  = target.rotation.eulerAngles;
            _eulerAngles.z = 0;
        }

        public override void Exit(FishEntity target)
        {
            // Clears the blocked flag that Move set before switching here.
            target.movement.pathBlocked = false;
        }

        public override void Update(FishEntity target)
        {
            target.UpdateScope(out var inScreen, out var offScreen);
            if (inScreen && target.offSafeArea)
            {
                target.ChangeState(FishStateID.Hibernation);
                return;
            }
            
            var deltaTime = target.gameLoop.deltaTime;
            // E.g. 0.5 s at 60 degrees per second turns the fish 30 degrees.
            _eulerAngles.y += deltaTime * _rotateSpeed;
            target.rotation = Quaternion.Euler(_eulerAngles);

            target.rotationChanged = true;
            
            _wayFindTimer += deltaTime;
            // Probing is throttled: at a deltaTime of about 0.0167 (60 fps), the timer reaches
            // 0.04 on every third tick.
            if (_wayFindTimer >= 0.04f)
            {
                Vector3 detectDirection = target.rotation * (Vector3.forward);
                detectDirection.Normalize();
                // Both checks must pass: a DetectCollision call along the facing with 2f, then one
                // from a point 0.08 units ahead. Any hit resets the timer and the spin continues.
                if (!target.DetectCollision(target.position, detectDirection, 2f, out _))
                {
                    Vector3 targetpoint = target.position + detectDirection * (0.08f);
                    if (!target.DetectCollision(targetpoint, (targetpoint - target.position).normalized))
                    {
                        target.ChangeState(FishStateID.Move);
                        return;
                    }
                }

                _wayFindTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Parks a fish that came on screen while off the safe area. It is removed from its cell,
    /// stopped, stripped of its view and HP bar, flagged Hibernated and reported to the game loop.
    /// Update has no transition, so leaving this state needs a ChangeState from elsewhere.
    /// </summary>
    public sealed class FishState_Hibernation : BaseFishState
    {
        public FishState_Hibernation()
            : base(FishStateID.Hibernation)
        {
        }

        public override void Enter(FishEntity target)
        {
            target.invincible = true;
            target.gameLoop.ClearMapCell(target);
            target.movement.StopMove();
            target.RemoveGamePlayView();
            target.RemoveHpBar();
            // OR sets only the Hibernated bit; Exit clears just that bit with AND-NOT, leaving the
            // other entityFlags bits as they were.
            target.entityFlags |= GameObjectEntity.EntityFlags.Hibernated;
            target.gameLoop.OnFishHibernate(target);
        }

        public override void Exit(FishEntity target)
        {
            target.entityFlags &= ~GameObjectEntity.EntityFlags.Hibernated;
        }

        public override void Update(FishEntity target)
        {
        }
    }
    
    /// <summary>
    /// Short pause: stops movement, clears invincible, fires the swim trigger, and after 0.1 s of
    /// game time hands over to MoveFlock.
    /// </summary>
    public sealed class FishState_Idle : BaseFishState
    {
        private float _idleTime;

        public FishState_Idle() : base(FishStateID.Idle)
        {
        }

        public override void Enter(FishEntity target)
        {
            // The null check lets a fish without a MovementComponent enter Idle.
            if (target.movement != null)
            {
                target.movement.StopMove();
            }

            _idleTime = 0f;
            target.invincible = false;
            target.SetAnimTrigger("swim");
        }

        public override void Exit(FishEntity target)
        {
        }

        public override void Update(FishEntity target)
        {
            target.UpdateScope(out var inScreen, out var offScreen);
            if (inScreen && target.offSafeArea)
            {
                target.ChangeState(FishStateID.Hibernation);
                return;
            }
            
            _idleTime += target.gameLoop.deltaTime;
            // _idleTime is not reset when it fires, because the state is left; Enter resets it on
            // the next visit.
            if (_idleTime >= 0.1f)
            {
                target.stateMachine.ChangeState(target, FishStateID.MoveFlock);
            }
        }
    }

    /// <summary>
    /// Integrates a ballistic arc with per-step Euler updates. Start records the launch height and
    /// velocity. Each Update adds acceleration*dt to the velocity and velocity*dt to the position.
    /// The jump completes when the position is back at or below the launch height while falling.
    /// </summary>
    public sealed class JumpMath
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 acceleration;
        public Vector3 _lastPosition;
        public bool completed;

        private Vector3 _velocity;
        private float _groundY;
        private Quaternion _endRotation;

        public JumpMath()
        {
        }

        /// <summary>
        /// position must be set before Start, because Start copies it as both the last position and
        /// the ground height.
        /// </summary>
        public void Start(Vector3 initialVelocity, Vector3 acceleration)
        {
            _lastPosition = position;
            _velocity = initialVelocity;
            this.acceleration = acceleration;
            _groundY = position.y;
            completed = false;
            // The target orientation is random, so each jump tumbles the fish differently.
            _endRotation = Random.rotation;

        }

        public void Update(float dt)
        {
            if (completed)
            {
                return;
            }

            // Velocity is updated before position: with vy 5, ay -20 and dt 0.1, vy becomes 3 and
            // y rises by 0.3.
            _velocity += acceleration * dt;
            position += _velocity * dt;

            Vector3 direction = position - _lastPosition;
            if (direction.x != 0f && direction.y != 0f && direction.z != 0f)
            {
                _lastPosition = position;
                float distance = direction.magnitude;
                direction /= distance;

                // Each step turns the rotation by a fraction 8*dt of the remaining angle toward
                // _endRotation.
                rotation = Quaternion.Slerp(rotation, _endRotation, 8f * dt);
            }

            // Only a falling arc can complete, and any overshoot below the launch height is
            // snapped back to it.
            if (position.y <= _groundY && _velocity.y < 0)
            {
                position.y = _groundY;
                completed = true;
            }
        }
    }
    
    /// <summary>
    /// Throws the fish along direction on a JumpMath arc. Distance, height and speed come from one
    /// of two debug configs, picked by whether the fish is alive. On landing, a dead fish goes to
    /// Death and a living one goes to Stun.
    /// </summary>
    public sealed class FishState_Knockback : BaseFishState
    {
        /// <summary>
        /// Read only on the first Update. Because it is multiplied by a random distance, its length
        /// scales the throw distance.
        /// </summary>
        public Vector3 direction;

        private bool _started;
        private Vector3 _startPos;
        private Vector3 _endPos;
        private float _duration;
        private float _elapsed;
        private Quaternion _targetRotation;
        private Quaternion _startRotation;
        private float _rotateRate;
        private JumpMath _jump;

        private KnockbackFishConf knockbackFishConf;
        public FishState_Knockback()
            : base(FishStateID.Knockback)
        {
        }

        public override void Enter(FishEntity target)
        {
            // The config is picked on entry from the current alive flag, so a fish that is already
            // dead gets the death tuning.
            if (target.alive)
                knockbackFishConf = target.gameLoop.debugConf.undeathKnockbackFishConf;
            else
                knockbackFishConf = target.gameLoop.debugConf.deathKnockbackFishConf;

            target.isKnockback= true;
            target.invincible = true;
            if (target.movement != null)
            {
                target.movement.StopMove();
            }

            // The animation runs at triple speed during the throw; Exit restores speed 1.
            target.SetAnimSpeed(3.0f);
            _started = false;
            _elapsed = 0f;
        }

        public override void Exit(FishEntity target)
        {
            target.SetAnimSpeed(1f);
            target.isKnockback= false;
            target.invincible = false;
            target.aboveWater = false;
            // The cell was cleared at take-off, so the grid coordinate is recomputed for the
            // landing point.
            target.gameLoop.UpdateEntityGridCoord(target);
        }

        public override void Update(FishEntity target)
        {
            float deltaTime;

            if (target.alive)
            {
                target.UpdateScope(out var inScreen, out var offScreen);
                if (inScreen && target.offSafeArea)
                {
                    target.ChangeState(FishStateID.Hibernation);
                    return;
                }
            }
            
            // The arc is planned on the first Update rather than in Enter, and that tick does not
            // move the fish.
            if (!_started)
            {
                _started = true;
                
                // One JumpMath per state instance is created once and reused for later knockbacks.
                if (_jump == null)
                {
                    _jump = new JumpMath();
                }
                Vector3 displacement =
                    direction * Random.Range(knockbackFishConf.minDistance,
                        knockbackFishConf.maxDistance);
                float distance = displacement.magnitude;
                float height = Random.Range(knockbackFishConf.minHeight,
                    knockbackFishConf.maxHeight);

                // Horizontal flight time is distance divided by speed, e.g. distance 4 at speed 8
                // gives 0.5 s.
                float estimateDuration = distance /knockbackFishConf.speed;
                float invEstimateDuration = 1f / estimateDuration;

                Vector3 initialVelocity = Vector3.zero;
                // Taking Abs and then restoring the sign equals displacement.x times
                // invEstimateDuration. Horizontal speed stays constant because acceleration.x and
                // acceleration.z remain zero.
                initialVelocity.x = Mathf.Abs(displacement.x) * invEstimateDuration;
                if (displacement.x < 0)
                {
                    initialVelocity.x = -initialVelocity.x;
                }

                initialVelocity.z = Mathf.Abs(displacement.z) * invEstimateDuration;
                if (displacement.z < 0)
                {
                    initialVelocity.z = -initialVelocity.z;
                }

                Vector3 acceleration = Vector3.zero;
                // Half the flight time is spent rising. From h = a*t*t/2 this gives a = 2h/t^2 and
                // a launch speed of a*t; with height 1 and t 0.25, a is 32 and vy is 8, and a is
                // then negated to pull downward.
                estimateDuration *= 0.5f;
                acceleration.y = 2f * height / (estimateDuration *
                                                estimateDuration);
                initialVelocity.y = acceleration.y * estimateDuration;
                acceleration.y = -acceleration.y;

                _jump.position = target.position;
                _jump.Start(initialVelocity, acceleration);

                // The fish leaves its map cell while it is airborne.
                target.gameLoop.ClearMapCell(target);

                // The effect plays at take-off and again on landing.
                if (target.viewInited)
                    target.view.PlayOutwaterEffect();

                return;
            }

            deltaTime = target.gameLoop.deltaTime;
            // The tween path runs only when _jump is null: it eases from _startPos to _endPos with
            // OutExpo, steps only when Collision reports false for the next point, and finishes
            // when _elapsed reaches _duration.
            if (_jump == null)
            {
                _elapsed += deltaTime;
                float elapsedPercentage = DG.Tweening.Core.Easing.EaseManager.Evaluate(DG.Tweening.Ease.OutExpo, null, _elapsed, _duration, 0f, 0f);
                Vector3 next = _startPos + (_endPos - _startPos) * elapsedPercentage;
                if(!target.Collision(next))
                {
                    target.position = next;
                target.positionChanged = true;

                target.rotation = Quaternion.Slerp(target.rotation, _targetRotation, _rotateRate * deltaTime);
                target.rotationChanged = true;

                target.gameLoop.UpdateEntityGridCoord(target);
                }

                if (_elapsed >= _duration)
                {
                    if (!target.alive)
                    {
                        target.stateMachine.ChangeState(target, FishStateID.Death);
                    }
                    else
                    {
                        target.stateMachine.ChangeState(target, FishStateID.Stun);
                    }

                }
            }
            
            else
            {
                // Position and rotation are copied from JumpMath every tick; on the completing
                // tick, y has already been clamped to the launch height.
                _jump.Update(deltaTime);
                target.position = _jump.position;
                target.positionChanged = true;

                target.rotation = _jump.rotation;
                target.rotationChanged = true;

                if (_jump.completed)
                {
                    if (target.viewInited)
                        target.view.PlayOutwaterEffect();

                    if (!target.alive)
                    {
                        target.stateMachine.ChangeState(target, FishStateID.Death);
                    }
                    else
                    {
                        target.stateMachine.ChangeState(target, FishStateID.Stun);
                    }
                }
            }
            
        }
    }
    
    /// <summary>
    /// Straight-line swim along the facing captured on entry. Velocity eases toward full speed and
    /// each step is checked for collision before it is applied. After 3 s of continuous blocking
    /// the fish switches to FindWayout, and once a second it rejoins MoveFlock if it has flock
    /// neighbours.
    /// </summary>
    public sealed class FishState_Move : BaseFishState
    {
        private Vector3 _direction;
        private Vector3 _maxVelocity;
        private float _restoreFlockTime;

        public FishState_Move()
            : base(FishStateID.Move)
        {
        }

        public override void Enter(FishEntity target)
        {
            // The heading is fixed at entry and flattened to the horizontal plane; Update never
            // changes the rotation.
            _direction = target.rotation * (Vector3.forward);
            _direction.y = 0f;
            _direction.Normalize();

            _maxVelocity = _direction * target.conf.maxSwimSpeed;
            var movement = target.movement;
            movement.velocity               = Vector3.zero;
            movement.pathBlocked            = false;
            movement.pathBlockTime          = 0f;
            _restoreFlockTime               = 0f;
        }

        public override void Exit(FishEntity target)
        {
            target.movement.StopMove();
        }

        public override void Update(FishEntity target)
        {
            target.UpdateScope(out var inScreen, out var offScreen);
            if (inScreen && target.offSafeArea)
            {
                target.ChangeState(FishStateID.Hibernation);
                return;
            }
            
            var movement = target.movement;
            var deltaTime = target.gameLoop.deltaTime;
            // Lerp closes 2*deltaTime of the gap each tick: at dt 0.02 toward speed 5, the first
            // tick reaches 0.2.
            movement.velocity = Vector3.Lerp(movement.velocity, _maxVelocity, deltaTime * 2f);
            var nextPosition = target.position + movement.velocity * deltaTime;
            var env = target.gameLoop.fishMoveEnv;
            // The grid cell of the next position, not the current one, is passed to
            // DetectCollision.
            env.GetGridCoord(nextPosition, out var gridCol, out var gridRow);
            var index = gridRow * env.gridCols + gridCol;
            if (target.DetectCollision(nextPosition, (nextPosition - target.position).normalized, gridCol, gridRow, index))
            {
                // The first blocked tick only sets the flag and time counts from the next one, so
                // FindWayout follows after 3 s of further blocked ticks. A single clear tick
                // resets the count.
                if (movement.pathBlocked)
                {
                    movement.pathBlockTime += deltaTime;
                    if (movement.pathBlockTime >= 3f)
                    {
                        movement.pathBlockTime = 0f;
                        target.ChangeState(FishStateID.FindWayout);
                    }
                }
                else
                {
                    movement.pathBlocked = true;
                    movement.pathBlockTime = 0f;
                }
            }
            else
            {
                if (movement.pathBlocked)
                {
                    movement.pathBlocked = false;
                    movement.pathBlockTime = 0f;
                }

                // Position advances only on clear ticks; velocity keeps easing upward while the
                // fish is blocked.
                target.position = nextPosition;
                target.positionChanged = true;
            }
            
            // This timer runs whether or not the fish moved, and it resets after each check even
            // when no neighbours are found.
            _restoreFlockTime += deltaTime;
            if (_restoreFlockTime >= 1f)
            {
                if (target.HasFlockNeighbors())
                {
                    target.ChangeState(FishStateID.MoveFlock);
                }
                _restoreFlockTime = 0f;
            }
        }
    }

    /// <summary>
    /// Flocking state: Enter sets movement to moving with zero velocity and no destination, and
    /// Update leaves all steering to target.FlockMove.
    /// </summary>
    public sealed class FishState_MoveFlock : BaseFishState
    {
        public FishState_MoveFlock()
            : base(FishStateID.MoveFlock)
        {
        }

        public override void Enter(FishEntity target)
        {
            target.invincible = false;
            var movement           = target.movement;
            movement.moving        = true;
            movement.velocity      = MovementComponent.ZeroVector3;
            movement.hasDestination = false;
        }

        public override void Exit(FishEntity target)
        {
            target.movement.StopMove();
        }

        public override void Update(FishEntity target)
        {
            target.UpdateScope(out var inScreen, out var offScreen);
            if (inScreen && target.offSafeArea)
            {
                target.ChangeState(FishStateID.Hibernation);
                return;
            }
            
            target.FlockMove();
        }
    }

    /// <summary>
    /// Sends the fish toward the boat, refreshing the destination every tick. It leaves for
    /// MoveFlock after 2 s of counted on-screen time, or for Idle when the 6 s countdown ends,
    /// whichever comes first.
    /// </summary>
    public sealed class FishState_Reinforce : BaseFishState
    {
        private float _countdown;
        private float _inScreenTime;

        public FishState_Reinforce()
            : base(FishStateID.Reinforce)
        {
        }

        public override void Enter(FishEntity target)
        {
            target.reinforce = true;
            target.invincible = false;
            target.InitGamePlayView();
            var movement = target.movement;
            movement.moving          = true;
            movement.SetDestination(target.gameLoop.trfBoat.position);
            _countdown               = 6f;
            _inScreenTime            = 0;
        }

        public override void Exit(FishEntity target)
        {
            target.reinforce = false;
            target.movement.UnsetDestination();
        }

        public override void Update(FishEntity target)
        {
            var deltaTime = target.gameLoop.deltaTime;
            target.UpdateScope(out var inScreen, out var offScreen);
            // _inScreenTime is zeroed when both the out value and target.offScreen are set, and it
            // only accumulates while target.offScreen is false.
            if (offScreen)
            {
                if (target.offScreen)
                {
                    _inScreenTime = 0;
                }
            }

            if (!target.offScreen)
            {
                _inScreenTime += deltaTime;
                if (_inScreenTime >= 2f)
                {
                    target.ChangeState(FishStateID.MoveFlock);
                    return;
                }
            }
            
            // The destination follows the boat's current position every tick.
            target.movement.SetDestination(target.gameLoop.trfBoat.position);
            _countdown -= deltaTime;
            // The countdown runs whatever the screen state, so a fish that never counts 2 s on
            // screen reaches Idle after 6 s.
            if (_countdown <= 0f)
            {
                target.ChangeState(FishStateID.Idle);
            }
        }
    }

    /// <summary>
    /// Holds the fish still for a random 0.3 to 1.2 s. It then sends the fish to BackToSafeArea if
    /// it is out of range or on a blocked grid cell, and to MoveFlock otherwise.
    /// </summary>
    public sealed class FishState_Stun : BaseFishState
    {
        private float _stunTime;

        public FishState_Stun()
            : base(FishStateID.Stun)
        {
        }

        public override void Enter(FishEntity target)
        {
            target.isStun = true;
            if (target.movement != null)
            {
                target.movement.StopMove();
            }

            _stunTime = Random.Range(.3f, 1.2f);

            // Knockback's Exit clears invincible just before this Enter runs, so only a fish that
            // landed out of range is made invincible again.
            if (target.gameLoop.fishMoveEnv.IsOutRange(target.position))
                target.invincible = true;
        }

        public override void Exit(FishEntity target)
        {
            target.isStun = false;
        }

        public override void Update(FishEntity target)
        {
            if (target.alive)
            {
                target.UpdateScope(out var inScreen, out var offScreen);
                if (inScreen && target.offSafeArea)
                {
                    target.ChangeState(FishStateID.Hibernation);
                    return;
                }
            }

            _stunTime -= target.gameLoop.deltaTime;
            if (_stunTime <= 0)
            {
                // The blocked-cell test uses the gridCol and gridRow that Knockback's Exit
                // refreshed, and it is reached only for positions in range.
                if (target.gameLoop.fishMoveEnv.IsOutRange(target.position))
                {
                    target.ChangeState(FishStateID.BackToSafeArea);
                }
                else if (target.gameLoop.fishMoveEnv.IsGridBlocked(target.gridCol, target.gridRow))
                {
                    target.ChangeState(FishStateID.BackToSafeArea);
                }
                else
                {
                    target.ChangeState(FishStateID.MoveFlock);
                }
            }
        }
    }
}
