/*
 * Flock state that flees the detected target. Each frame while the flock can still see it, the
 * flock moves directly away at escapeMoveSpeed. Once the target is out of sight, a weighted random
 * state is chosen.
 */
using UnityEngine;

namespace FishIdle
{
    public class FishFlockStateEscape : IFishFlockState
    {
        private Target targetSee;
        private Vector3 forward;

        public void Enter(FishFlock fishFlock)
        {
            targetSee = fishFlock.detection.detectTarget;
            // The vector points from the target to the flock, so moving along it increases the
            // distance.
            forward = (fishFlock.transform.position - targetSee.transform.position).normalized;
        }

        public void Exit(FishFlock fishFlock)
        {
        }

        public FishFlockStateId GetStateId()
        {
            return FishFlockStateId.WarningEscape;
        }

        public void Update(FishFlock fishFlock)
        {
            if (fishFlock.IsSeeTarget())
            {
                forward = (fishFlock.transform.position - targetSee.transform.position).normalized;
                fishFlock.Move(forward, fishFlock.conf.escapeMoveSpeed);
            }
            else
            {
                fishFlock.stateMachine.ChangeStateByRandom();
            }
        }
    }
}
