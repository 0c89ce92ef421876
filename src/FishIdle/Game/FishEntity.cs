/*
 * Holds the game-side state of one fish: its config, health, state machine and hp bar. It keeps a
 * pooled view only while the fish is inside the safe area. Each tick, Update forwards to the state
 * machine. FlockMove steers the fish by flocking rules and can itself switch state when the fish
 * stays alone or blocked for too long. Position and rotation live on the entity, and changes raise
 * the positionChanged and rotationChanged flags instead of touching the view. Spatial queries go
 * through the game loop's grid of map cells and shared physics result buffers.
 */
using DORLABEX.Cache;
using DL.Cache;
using DORLABEX.Math;
using DORLABEX.Util;
using UnityEngine;
using DG.Tweening;

namespace FishIdle.Game
{
    public sealed class FishEntity : GameObjectEntity
    {
        /// <summary>
        /// Built in InitGamePlay(FishSaveItem, FishInfo); the parameterless InitGamePlay only
        /// resets it.
        /// </summary>
        public StateMachine<FishEntity, BaseFishState, FishStateID> stateMachine;

        public FishView view;

        #region 属性

        /// <summary>
        /// True only while view holds a pooled view. It guards view access in the animation setters
        /// and in RemoveGamePlayView.
        /// </summary>
        public bool viewInited;

        /// <summary>
        /// Stores the last requested trigger so that a view created later can replay it; it is
        /// cleared once a view consumes it.
        /// </summary>
        public string animationTrigger;
        public FishInfo fishInfo;
        public FishConf conf;
        public FishHealth health;
        public FishHpBarEntity hpBar;
        public bool isKnockback;
        public bool isStun;
        public bool positionChanged;
        public bool rotationChanged;
        public bool reinforce;

        /// <summary>
        /// Filled lazily by hitLayerMask, so the layer-name lookup runs only on first access.
        /// </summary>
        private static int? collideLayerMask;

        public static int hitLayerMask
        {
            get
            {
                if (!collideLayerMask.HasValue)
                {
                    collideLayerMask = LayerMask.GetMask("HideObj", "Boat", "Default",
                        "Weapon", "CargoBoat");
                }

                return collideLayerMask.Value;
            }
        }

        #endregion 属性

        public FishEntity()
        {
            objectType = GameObjectType.Fish;
        }

        public void InitGamePlay(FishSaveItem uselessData, FishInfo fishInfo)
        {
            this.fishInfo = fishInfo;
            // The config asset path is built from the fish id; for example, id 3 loads
            // SOConf/Fish/FishConf_3.
            conf = CachedResources.Load<FishConf>(string.Format("SOConf/Fish/FishConf_{0}", fishInfo.fishID));
            movement = new MovementComponent();
            health = new FishHealth();
            // Health starts full at fishInfo.blood; FishHealth replaces a zero or negative value
            // with one.
            health.Init(fishInfo.blood);

            #region 注册角色进入的状态

            stateMachine = new StateMachine<FishEntity, BaseFishState, FishStateID>();
            //巡逻状态
            stateMachine.RegisterState(new FishState_Idle(), FishStateID.Idle, 1);
            stateMachine.RegisterState(new FishState_Move(), FishStateID.Move, 1);
            stateMachine.RegisterState(new FishState_MoveFlock(), FishStateID.MoveFlock, 1);
            stateMachine.RegisterState(new FishState_Evasion(), FishStateID.Evasion);
            stateMachine.RegisterState(new FishState_Destroy(), FishStateID.Destroy);
            stateMachine.RegisterState(new FishState_Death(), FishStateID.Death);
            stateMachine.RegisterState(new FishState_Knockback(), FishStateID.Knockback);
            stateMachine.RegisterState(new FishState_FindWayout(), FishStateID.FindWayout);
            stateMachine.RegisterState(new FishState_Stun(), FishStateID.Stun);
            stateMachine.RegisterState(new FishState_Hibernation(), FishStateID.Hibernation);
            stateMachine.RegisterState(new FishState_Reinforce(), FishStateID.Reinforce);
            stateMachine.RegisterState(new FishState_BackToSafeArea(), FishStateID.BackToSafeArea);

            #endregion 注册角色进入的状态

            // A fish that starts off screen gets no view and goes straight to Hibernation.
            // Otherwise the view is created before the machine enters Idle.
            if (offScreen)
            {
                stateMachine.ChangeState(this, FishStateID.Hibernation);
            }
            else
            {
                InitGamePlayView();
                stateMachine.ChangeState(this, FishStateID.Idle);
            }

            // The hp bar is created in both branches and linked back to this fish.
            hpBar = gameLoop.CreateFishHpBarEntity();
            hpBar.fish = this;
        }

        /// <summary>
        /// This is the reuse path. It resets the state machine and the lifecycle and movement flags
        /// to their spawn values, leaving health, config and registered states as they were.
        /// </summary>
        public void InitGamePlay()
        {
            stateMachine.Reset();
            destroyed = false;
            alive = true;
            invincible = false;
            aboveWater = false;
            offBoundary = false;
            offScreen = false;
            offSafeArea = false;
            entityFlags = EntityFlags.None;
            isKnockback = false;
            isStun = false;
            positionChanged = false;
            rotationChanged = false;
            reinforce = false;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            positionChanged = true;
            this.rotation = rotation;
            rotationChanged = true;
        }

        /// <summary>
        /// Recomputes offSafeArea and offScreen from the current position and sets an out flag only
        /// for a value that flipped. Leaving the safe area also forces offScreen. With changeView,
        /// the view is created on entering the safe area and returned on leaving it. Example: a
        /// fish moving from outside the safe area into a visible spot gets both out flags set to
        /// true.
        /// </summary>
        public void UpdateScope(bool changeView, out bool safeAreaChange, out bool inScreenChange)
        {
            safeAreaChange = false;
            inScreenChange = false;
            if (gameLoop.IsInSafeArea(ref position))
            {
                if (offSafeArea)
                {
                    offSafeArea = false;
                    safeAreaChange = true;
                    if (changeView)
                    {
                        InitGamePlayView();
                    }
                }

                if (gameLoop.IsInScreen(ref position))
                {
                    if (offScreen)
                    {
                        offScreen = false;
                        inScreenChange = true;
                    }
                }
                else
                {
                    if (!offScreen)
                    {
                        offScreen = true;
                        inScreenChange = true;
                    }
                }
            }
            else
            {
                if (!offSafeArea)
                {
                    offSafeArea = true;
                    safeAreaChange = true;
                    if (changeView)
                    {
                        RemoveGamePlayView();
                    }
                }

                // Any position outside the safe area counts as off screen, whatever the screen
                // test would say.
                if (!offScreen)
                {
                    offScreen = true;
                    inScreenChange = true;
                }
            }
        }

        public void UpdateScope(out bool safeAreaChange, out bool inScreenChange)
        {
            UpdateScope(true, out safeAreaChange, out inScreenChange);
        }

        public void RemoveHpBar()
        {
            if (hpBar != null)
            {
                hpBar.RemoveView();
            }
        }

        /// <summary>
        /// Damage is ignored once the fish is dead or destroyed. The killing hit clears alive and
        /// passes view.transform.position to the game loop, so a view must exist at that moment.
        /// Every accepted hit also plays vibration and the hit sound.
        /// </summary>
        public void TakeDamage(HugeNum dmg)
        {
            if (alive && !destroyed)
            {
                health.TakeDamage(dmg);

                if (health.hpRatio <= 0f)
                {
                    alive = false;
                    gameLoop.OnFishDead(fishInfo, view.transform.position);
                }

                // The bar shows the post-damage ratio, including zero on the killing hit.
                if (hpBar != null)
                {
                    hpBar.ShowView(health.hpRatio);
                }

                //播放震动
                MBSingleton<DataManager>.Instance._sysBox.brivaRioController.PlayVibration();
                //播放受击音效
                MBSingleton<DataManager>.Instance._sysBox.audioMgr.Play(AudioType.hitFish);
            }
        }

        public void Knockback(Vector3 direction)
        {
            // Knockback is not re-entered, so a second hit during a knockback keeps the first
            // direction. The direction is written after ChangeState, so it is set only after the
            // state has been entered.
            if (stateMachine.currState.stateID != FishStateID.Knockback)
            {
                stateMachine.ChangeState(this, FishStateID.Knockback);
                (stateMachine.currState as FishState_Knockback).direction = direction;
            }
        }

        public void ChangeState(FishStateID stateID)
        {
            stateMachine.ChangeState(this, stateID);
        }

        /// <summary>
        /// Takes a view from the game loop at the current logical pose and replays any trigger
        /// requested while no view existed.
        /// </summary>
        public override void InitGamePlayView()
        {
            view = gameLoop.CreateFishView(this, position, rotation, gameLoop.transform);
            view.entity = this;
            view.InitGamePlay();
            viewInited = true;

            if (!string.IsNullOrEmpty(animationTrigger))
            {
                view.SetAnimTrigger(animationTrigger);
                animationTrigger = null;
            }
        }

        /// <summary>
        /// The view goes back to the game loop only if one is held, so a second call does nothing.
        /// </summary>
        public override void RemoveGamePlayView()
        {
            if (viewInited)
            {
                gameLoop.ReturnFishView(view);
                view = null;
                viewInited = false;
            }
        }

        public void SetAnimTrigger(string animTrigger)
        {
            animationTrigger = animTrigger;
            if (viewInited)
            {
                view.SetAnimTrigger(animTrigger);
            }
        }

        /// <summary>
        /// Unlike the trigger, a speed set while no view exists is simply dropped.
        /// </summary>
        public void SetAnimSpeed(float speed)
        {
            if (viewInited)
            {
                view.SetAnimSpeed(speed);
            }
        }

        #region 鱼的移动方向判断相关

        [System.Obsolete("需要重构")]
        public bool Collision(Vector3 pos)
        {
            // Outside the pond circle counts as a hit; the test uses full 3D distance from the
            // ground's centre.
            if ((pos - gameLoop.fishMoveEnv.transform.position).sqrMagnitude >= gameLoop.fishMoveEnv.sqrRadius)
            {
                return true;
            }

            // Any collider on the hit layers within radius 2 also counts. The shared buffer's
            // contents are only counted, so entries left over from earlier queries do not change
            // the result.
            Collider[] hits = GameUtility.colliderCache;
            int count = Physics.OverlapSphereNonAlloc(pos, 2, hits, hitLayerMask);

            if (count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 方向有碰撞
        /// </summary>
        /// <param name="direction">方向</param>
        /// <returns>是否有物体阻挡</returns>
        public bool DetectCollision(Vector3 position, Vector3 direction, int newGridCol, int newGridRow,
            int newGridIndex)
        {
            // Grid checks run only when the fish has no cell yet (gridIndex -1) or the target cell
            // differs from its current one. A blocked cell blocks the move. So does a full cell
            // that does not already list this fish. A sphere of radius 0.5 is then swept 0.5 along
            // the direction against the hit layers.
            if (gridIndex == -1 || gridIndex != newGridIndex)
            {
                if (gameLoop.fishMoveEnv.IsGridBlocked(newGridCol, newGridRow))
                {
                    return true;
                }

                MapCell cell = gameLoop.mapCells[newGridIndex];
                // Has(this) lets the fish move into a full cell that already counts it as a
                // member.
                if (!cell.HasFreeSpace() && !cell.Has(this))
                {
                    return true;
                }
            }

            var hits = GameUtility.raycastHitCache;
            return Physics.SphereCastNonAlloc(position, 0.5f, direction, hits, 0.5f,
                hitLayerMask) > 0;
        }

        /// <summary>
        /// This position-only variant also rejects points at or beyond the pond radius. It uses a
        /// static overlap of radius 0.5 instead of a sweep.
        /// </summary>
        public bool DetectCollision(Vector3 position, int newGridCol, int newGridRow, int newGridIndex)
        {
            if ((position - gameLoop.fishMoveEnv.transform.position).sqrMagnitude >= gameLoop.fishMoveEnv.sqrRadius)
            {
                return true;
            }

            if (gridIndex == -1 || gridIndex != newGridIndex)
            {
                if (gameLoop.fishMoveEnv.IsGridBlocked(newGridCol, newGridRow))
                {
                    return true;
                }

                MapCell cell = gameLoop.mapCells[newGridIndex];
                if (!cell.HasFreeSpace() && !cell.Has(this))
                {
                    return true;
                }
            }

            Collider[] hits = GameUtility.colliderCache;
            if (Physics.OverlapSphereNonAlloc(position, 0.5f, hits, hitLayerMask) > 0)
            {
                return true;
            }

            return false;
        }

        public bool DetectCollision(Vector3 position, Vector3 direction)
        {
            int newGridCol, newGridRow;
            gameLoop.fishMoveEnv.GetGridCoord(position, out newGridCol, out newGridRow);
            // The cell index is row-major; with 20 columns, column 3 of row 2 is index 43.
            int newGridIndex = newGridRow * gameLoop.fishMoveEnv.gridCols + newGridCol;
            return DetectCollision(position, direction, newGridCol, newGridRow, newGridIndex);
        }

        public bool DetectCollision(Vector3 position)
        {
            int newGridCol, newGridRow;
            gameLoop.fishMoveEnv.GetGridCoord(position, out newGridCol, out newGridRow);
            int newGridIndex = newGridRow * gameLoop.fishMoveEnv.gridCols + newGridCol;
            return DetectCollision(position, newGridCol, newGridRow, newGridIndex);
        }

        /// <summary>
        /// 射线检测，前方有障碍
        /// </summary>
        public bool DetectCollision(Vector3 position, Vector3 forwardNormalized, float sight, out Vector3 hitPoint)
        {
            var ray = new Ray(position, forwardNormalized);
            var hits = GameUtility.raycastHitCache;
            if (Physics.RaycastNonAlloc(ray, hits, sight, hitLayerMask, QueryTriggerInteraction.Collide) > 0)
            {
                hitPoint = hits[0].point;
                return true;
            }

            hitPoint = Vector3.zero;
            return false;
        }

        #endregion 鱼的移动方向判断相关

        #region 鱼的逻辑移动相关

        /// <summary>
        /// Standard steering. The desired velocity is maxSwimSpeed toward the destination, and the
        /// returned acceleration is its gap to the current velocity, scaled by maxSwimAccel /
        /// maxSwimSpeed. Example: with speed 2, acceleration 4 and zero velocity, a destination
        /// straight ahead gives a desired velocity of 2 and a force of 2 * (4 / 2) = 4. Within 0.01
        /// units (squared 0.0001) it returns zero instead of dividing by a tiny distance.
        /// </summary>
        private Vector3 Seek(Vector3 destination)
        {
            Vector3 desiredDirection = destination - position;
            float sqrDist = desiredDirection.sqrMagnitude;
            if (sqrDist <= 0.0001f)
            {
                return Vector3.zero;
            }

            float dist = Mathf.Sqrt(sqrDist);
            desiredDirection *= conf.maxSwimSpeed / dist;

            // move to this direction
            return (desiredDirection - movement.velocity) * (conf.maxSwimAccel / conf.maxSwimSpeed);
        }

        /// <summary>
        /// Mirror of Seek, pointing away from the target. Exactly on the target, it brakes against
        /// the current velocity at full acceleration; if the fish is not moving, it pushes in a
        /// random horizontal direction.
        /// </summary>
        private Vector3 Evasion(Vector3 target)
        {
            Vector3 desiredDirection = position - target;
            float sqrDist = desiredDirection.sqrMagnitude;
            if (sqrDist == 0)
            {
                if (movement.velocity.sqrMagnitude > 0f)
                {
                    return -conf.maxSwimAccel * movement.velocity.normalized;
                }

                // A random angle in degrees is converted to radians to build a unit vector on the
                // XZ plane.
                float rot = Random.Range(0f, 359f) * Mathf.Deg2Rad;
                var randomDir = Vector3.zero;
                randomDir.x = Mathf.Cos(rot);
                randomDir.z = Mathf.Sin(rot);
                return randomDir * conf.maxSwimAccel;
            }

            float dist = Mathf.Sqrt(sqrDist);
            desiredDirection *= conf.maxSwimSpeed / dist;

            // move to this direction
            return (desiredDirection - movement.velocity) * (conf.maxSwimAccel / conf.maxSwimSpeed);
        }

        /// <summary>
        /// Runs the same neighbour scan as FlockMove, but returns at the first fish that would
        /// contribute separation, cohesion or alignment, without computing any movement.
        /// </summary>
        public bool HasFlockNeighbors()
        {
            FishMoveEnv mapEnv = gameLoop.fishMoveEnv;
            Vector3 tempPos = position;

            const int GridRadius = 4;
            // The cell window runs from gridCol - 4 up to, but not including, gridCol + 4, clamped
            // to the grid. For example, gridCol 2 scans columns 0 to 5.
            int minNewGridCol = Mathf.Clamp(gridCol - GridRadius, 0, mapEnv.gridCols);
            int maxNewGridCol = Mathf.Clamp(gridCol + GridRadius, 0, mapEnv.gridCols);
            int minNewGridRow = Mathf.Clamp(gridRow - GridRadius, 0, mapEnv.gridRows);
            int maxNewGridRow = Mathf.Clamp(gridRow + GridRadius, 0, mapEnv.gridRows);

            // Distances are compared squared, which avoids square roots in the per-neighbour
            // tests.
            float sqrSeperateDistance = gameLoop.cnfFlockSeparateDistance * gameLoop.cnfFlockSeparateDistance;
            float sqrCoherenceDistance = gameLoop.cnfFlockCohesionDistance * gameLoop.cnfFlockCohesionDistance;
            float sqrAlignmentDistance = gameLoop.cnfFlockAlignDistance * gameLoop.cnfFlockAlignDistance;

            for (int newGridRow = minNewGridRow; newGridRow < maxNewGridRow; newGridRow++)
            {
                for (int newGridCol = minNewGridCol; newGridCol < maxNewGridCol; newGridCol++)
                {
                    int newGridIndex = newGridRow * mapEnv.gridCols + newGridCol;
                    MapCell cell = gameLoop.mapCells[newGridIndex];
                    GameObjectEntity[] members = cell.members;
                    for (int i = 0; i < cell.memberCount; i++)
                    {
                        if (members[i] is FishEntity other && other.alive && !other.destroyed && !other.aboveWater &&
                            this != other)
                        {
                            var range = MathUtil.SubXZ(ref tempPos, ref other.position);
                            float sqrDist = MathUtil.LenghtSqrXZ(ref range);
                            // sqrDist != 0 skips a neighbour at exactly the same spot, because no
                            // push direction could be derived from it.
                            if (movement.seperation && sqrDist < sqrSeperateDistance && sqrDist != 0)
                            {
                                return true;
                            }

                            if (movement.cohesion && !movement.pathBlocked && !other.offBoundary &&
                                !other.offSafeArea &&
                                !other.movement.pathBlocked && other.movement.moving && sqrDist <= sqrCoherenceDistance)
                            {
                                return true;
                            }

                            if (movement.alignment && !movement.pathBlocked && !other.offSafeArea &&
                                !other.offBoundary && !other.movement.pathBlocked && other.movement.moving &&
                                sqrDist <= sqrAlignmentDistance)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// One flocking tick. It gathers separation, cohesion and alignment from live fish in
        /// nearby cells, then adds obstacle avoidance and destination seeking. It clamps the summed
        /// acceleration and the resulting speed, and commits the step only if it is not blocked.
        /// Instead of moving, it switches to Move after 1.2 s with no contributions, or to
        /// FindWayout after blocked steps persist for 1 s.
        /// </summary>
        public void FlockMove()
        {
            GameLoop gameLoop = this.gameLoop;
            MovementComponent movement = this.movement;
            float deltaTime = gameLoop.deltaTime;
            FishMoveEnv mapEnv = gameLoop.fishMoveEnv;

            Vector3 move = Vector3.zero;
            float sequrr = movement.velocity.sqrMagnitude;
            float currVel = Mathf.Sqrt(sequrr);
            Vector3 forwardNormalized = Vector3.zero;
            if (sequrr != 0f)
            {
                forwardNormalized = movement.velocity / currVel;
            }

            Vector3 tempPos = position;

            const int GridRadius = 4;
            int minNewGridCol = Mathf.Clamp(gridCol - GridRadius, 0, mapEnv.gridCols);
            int maxNewGridCol = Mathf.Clamp(gridCol + GridRadius, 0, mapEnv.gridCols);
            int minNewGridRow = Mathf.Clamp(gridRow - GridRadius, 0, mapEnv.gridRows);
            int maxNewGridRow = Mathf.Clamp(gridRow + GridRadius, 0, mapEnv.gridRows);

            // cohesion starts at the fish's own position with a count of 1, so the centre averages
            // the fish with its neighbours. velocity starts from the fish's own velocity, while
            // alignmentCount starts at 0.
            Vector3 cohesion = tempPos;
            Vector3 velocity = movement.velocity;
            Vector3 seperate = Vector3.zero;

            int cohesionCount = 1;
            int seperateCount = 0;
            int alignmentCount = 0;


            float sqrSeperateDistance = gameLoop.cnfFlockSeparateDistance * gameLoop.cnfFlockSeparateDistance;
            float sqrCoherenceDistance = gameLoop.cnfFlockCohesionDistance * gameLoop.cnfFlockCohesionDistance;
            float sqrAlignmentDistance = gameLoop.cnfFlockAlignDistance * gameLoop.cnfFlockAlignDistance;

            for (int newGridRow = minNewGridRow; newGridRow < maxNewGridRow; newGridRow++)
            {
                for (int newGridCol = minNewGridCol; newGridCol < maxNewGridCol; newGridCol++)
                {
                    int newGridIndex = newGridRow * mapEnv.gridCols + newGridCol;
                    MapCell cell = gameLoop.mapCells[newGridIndex];
                    GameObjectEntity[] members = cell.members;
                    for (int i = 0; i < cell.memberCount; i++)
                    {
                        if (members[i] is FishEntity other && other.alive && !other.destroyed && !other.aboveWater &&
                            this != other)
                        {
                            var range = MathUtil.SubXZ(ref tempPos, ref other.position);
                            float sqrDist = MathUtil.LenghtSqrXZ(ref range);
                            if (movement.seperation && sqrDist < sqrSeperateDistance && sqrDist != 0)
                            {
                                float dist = Mathf.Sqrt(sqrDist);
                                Vector3 normal = range / dist;
                                // Strength falls linearly from 1 at zero distance to 0 at the
                                // separation distance; distance 1 with a separation distance of 4
                                // gives 0.75.
                                float strength = 1f - (dist / gameLoop.cnfFlockSeparateDistance);
                                seperate += normal * strength;
                                seperateCount++;
                            }

                            if (movement.cohesion && !movement.pathBlocked && !other.offBoundary &&
                                !other.offSafeArea && !other.movement.pathBlocked && other.movement.moving &&
                                sqrDist <= sqrCoherenceDistance)
                            {
                                cohesion.x += other.position.x;
                                cohesion.z += other.position.z;
                                cohesionCount++;
                            }

                            if (movement.alignment && !movement.pathBlocked && !other.offSafeArea &&
                                !other.offBoundary && !other.movement.pathBlocked && other.movement.moving &&
                                sqrDist <= sqrAlignmentDistance)
                            {
                                float otherVelSqrMag = other.movement.velocity.sqrMagnitude;
                                if (0f != otherVelSqrMag)
                                {
                                    velocity += other.movement.velocity / Mathf.Sqrt(otherVelSqrMag);
                                    alignmentCount++;
                                }
                            }
                        }
                    }
                }
            }

            // An obstacle ahead within cnfObstacleDetectRadius pushes away from the hit point on
            // the XZ plane, with linear falloff. It is weighted by cnfAgentObstacleAvoidanceWeight
            // and counted as one more separation source.
            if (currVel != 0f && DetectCollision(position, forwardNormalized, gameLoop.cnfObstacleDetectRadius,
                    out Vector3 hitPoint))
            {
                var range = position - hitPoint;
                range.y = 0f;
                float sqrDist = range.sqrMagnitude;
                if (sqrDist != 0)
                {
                    float dist = Mathf.Sqrt(sqrDist);
                    Vector3 normal = range / dist;
                    float strength = 1f - (dist / gameLoop.cnfObstacleDetectRadius);
                    seperate += normal * strength * gameLoop.cnfAgentObstacleAvoidanceWeight;
                    seperateCount++;
                }
            }

            if (movement.cohesion && cohesionCount > 1)
            {
                // Dividing by cohesionCount averages the own position with the neighbours; y is
                // zeroed before seeking the centre.
                cohesion /= cohesionCount;
                cohesion.y = 0f;
                move += Seek(cohesion) * gameLoop.cnfFlockCohesionWeight;
            }

            if (movement.alignment && alignmentCount != 0)
            {
                // The summed headings, which include the fish's own velocity from the start value,
                // are divided by the neighbour count only. They are then scaled by maxSwimSpeed to
                // give the desired velocity for the alignment force.
                velocity /= alignmentCount;
                Vector3 desiredVelocity = velocity * conf.maxSwimSpeed;
                desiredVelocity.y = 0f;
                Vector3 alignment = desiredVelocity - movement.velocity;
                alignment *= conf.maxSwimAccel / conf.maxSwimSpeed;
                move += alignment * gameLoop.cnfFlockAlighmentWeight;
            }

            if (seperateCount != 0)
            {
                seperate /= seperateCount;
                seperate.y = 0f;
                // Separation is an averaged weighted direction, so it is scaled directly by
                // maxSwimAccel rather than going through Seek.
                move += seperate * conf.maxSwimAccel * gameLoop.cnfFlockSeparateWeight;
            }

            if (movement.hasDestination)
            {
                // The destination height is overwritten in place with the fish's own height, so
                // seeking only steers horizontally.
                movement.destination.y = tempPos.y;
                move += Seek(movement.destination) * gameLoop.cnfFlockSeekWeight;
            }

            // No neighbour and no obstacle contributing counts as being alone. The first such tick
            // starts the timer, and 1.2 s spent alone switches to Move and skips this tick's step.
            if (cohesionCount == 1 && seperateCount == 0 && alignmentCount == 0)
            {
                if (movement.offFlock)
                {
                    movement.offFlockTime += deltaTime;
                    if (movement.offFlockTime >= 1.2f)
                    {
                        movement.offFlockTime = 0f;
                        ChangeState(FishStateID.Move);
                        return;
                    }
                }
                else
                {
                    movement.offFlock = true;
                    movement.offFlockTime = 0f;
                }
            }
            else if (movement.offFlock)
            {
                movement.offFlock = false;
                movement.offFlockTime = 0f;
            }

            Vector3 tempPosition = tempPos;
            float velMag = 0f;
            Vector3 linealVelocity = movement.velocity;
            Vector3 forward = MovementComponent.ZeroVector3;

            float mag = move.sqrMagnitude;
            // The acceleration is capped at maxSwimAccel; with a limit of 4, a move of length 8 is
            // halved.
            if (mag > conf.maxSwimAccel * conf.maxSwimAccel)
            {
                move = (conf.maxSwimAccel / Mathf.Sqrt(mag)) * move;
            }

            linealVelocity += move * deltaTime;
            linealVelocity.y = 0f;
            velMag = Mathf.Sqrt(linealVelocity.sqrMagnitude);
            // Vertical velocity is zeroed first, then the speed is capped at maxSwimSpeed.
            if (velMag > conf.maxSwimSpeed)
            {
                linealVelocity = (linealVelocity / velMag) * conf.maxSwimSpeed;
            }
            else if (velMag != 0f)
            {
                forward = linealVelocity / velMag;
            }

            tempPosition += linealVelocity * deltaTime;

            // If the step has no horizontal displacement, nothing is committed and velocity and
            // pose stay as they were this tick.
            bool b1 = MathUtil.EqualsXZ(ref tempPosition, ref tempPos);

            if (!b1)
            {
                int newGridCol, newGridRow;
                mapEnv.GetGridCoord(tempPosition, out newGridCol, out newGridRow);
                int newGridIndex = newGridRow * mapEnv.gridCols + newGridCol;
                if (DetectCollision(tempPosition, (tempPosition - tempPos).normalized, newGridCol, newGridRow,
                        newGridIndex))
                {
                    // The first blocked tick only sets pathBlocked and returns. Later blocked
                    // ticks add deltaTime, and after 1 s the fish switches to FindWayout. Velocity
                    // is not updated while the fish is blocked.
                    if (movement.pathBlocked)
                    {
                        movement.pathBlockTime += deltaTime;
                        if (movement.pathBlockTime >= 1f)
                        {
                            movement.pathBlockTime = 0f;
                            ChangeState(FishStateID.FindWayout);
                            return;
                        }
                    }
                    else
                    {
                        movement.pathBlocked = true;
                        movement.pathBlockTime = 0f;
                        return;
                    }
                }
                else
                {
                    if (movement.pathBlocked)
                    {
                        movement.pathBlocked = false;
                        movement.pathBlockTime = 0f;
                    }

                    // Only an unblocked step commits the velocity, the position and the new grid
                    // cell.
                    movement.velocity = linealVelocity;
                    position = tempPosition;
                    positionChanged = true;
                    if (movement.velocity != MovementComponent.ZeroVector3)
                    {
                        // Turns toward the velocity at a rate set by deltaTime * maxTurnSpeed; the
                        // zero check keeps LookRotation from getting a zero vector.
                        rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(movement.velocity),
                            deltaTime * conf.maxTurnSpeed);
                    }

                    rotationChanged = true;
                    gameLoop.UpdateEntityGridCoord(this, newGridCol, newGridRow, newGridIndex);
                }
            }
        }

        #endregion 鱼的逻辑移动相关

        public override void Update()
        {
            // All per-tick behaviour of the fish runs through its current state.
            stateMachine.Update(this);
        }
    }
}
