/*
 * Flock state that picks a random flock position on entry and swims toward it at freeMoveSpeed.
 */
using DORLABEX.Math;
using UnityEngine;

namespace FishIdle
{
    public class FishFlockStateMove : IFishFlockState
    {
        private Vector3 nextPosition;
        private Vector3 forward;

        public void Enter(FishFlock fishFlock)
        {
            nextPosition = fishFlock.fishMananger.RandomFlockPosition();
        }

        public void Exit(FishFlock fishFlock)
        {
        }

        public FishFlockStateId GetStateId()
        {
            return FishFlockStateId.Move;
        }

        /// <summary>
        /// Special states are checked first. Nothing here ends the move on arrival; at nextPosition
        /// the normalized direction becomes zero.
        /// </summary>
        public void Update(FishFlock fishFlock)
        {
            if (fishFlock.TryCheckAndChangeSpecialState())
            {
                return;
            }
            forward = (nextPosition - fishFlock.transform.position).normalized;
            fishFlock.Move(forward, fishFlock.conf.freeMoveSpeed);
        }
    }
}
