using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// Wanders toward a random point in the flock ring. It moves faster when the fish is outside
    /// the ring band. It picks a new target by re-entering itself, or changes state at random once
    /// the target is reached.
    /// </summary>
    public class FishStateMove : IFishState
    {
        private Vector3 nextPosition;
        private Vector3 direction;
        private Transform flockTransform;
        private float sqrDisTargetToFlockCenter;//鱼下一个位置到鱼群中心距离的平方
        private float sqrDisFishToFlockCenter;//鱼到鱼群中心距离的平方

        public void Enter(FishBase fishBase)
        {
            flockTransform = fishBase.flock.transform;
            // A fresh target is chosen on every Enter, including when Moving re-enters this state.
            nextPosition = fishBase.flock.GetRandomPosition();

            fishBase.SetTrigger("swim");
        }

        public void Exit(FishBase fishBase)
        { }

        public FishStateId GetStateId()
        {
            return FishStateId.Move;
        }

        public void Update(FishBase fishBase)
        {
            if (fishBase.TryCheckAndChangeSpecialState())
            {
                return;
            }

            Moving(fishBase);
        }

        private void Moving(FishBase fishBase)
        {
            //鱼的下一个目标点，到鱼群中心的距离
            sqrDisTargetToFlockCenter = (nextPosition - flockTransform.position).sqrMagnitude;
            //自身位置到鱼群中心的距离
            sqrDisFishToFlockCenter = (fishBase.transform.position - flockTransform.position).sqrMagnitude;
            //下一点位置 转换方向
            direction = (nextPosition - fishBase.transform.position);

            // Compares squared distances against the flock's cached squared radii. Outside the
            // band, the fish swims at backFlockMoveSpeed toward the same target.
            if (sqrDisFishToFlockCenter > fishBase.flock.sqrOuterRange || sqrDisFishToFlockCenter < fishBase.flock.sqrInnerRange)
            {
                //如果鱼当前的位置超出范围，则鱼加快速度游返回鱼群中心
                fishBase.Move(direction, fishBase.conf.backFlockMoveSpeed);
            }
            else
            {
                //如果鱼当前的位置在范围内，则鱼闲松巡游
                fishBase.Move(direction, fishBase.conf.freeMoveSpeed);
            }

            // The target check uses 3D distance, while GetRandomPosition places the ring
            // horizontally plus a depth offset. A target judged out of band is replaced by
            // re-entering Move.
            if (sqrDisTargetToFlockCenter > fishBase.flock.sqrOuterRange || sqrDisTargetToFlockCenter < fishBase.flock.sqrInnerRange)
            {
                //如果鱼的下个目标位置超出范围，则继续上一个状态;
                fishBase.stateMachine.ChangeState(FishStateId.Move);
            }
            else
            {
                //鱼到达目标点，转换下一个状态;
                if (fishBase.sqrDistanceToTarget < 0.1f)
                {
                    fishBase.stateMachine.ChangeStateByRandom();
                }
            }
        }
    }
}
