/*
 * The flock idles for conf.idleDuration seconds and then hands over to a weighted random state.
 */
using DORLABEX.Math;
using UnityEngine;

namespace FishIdle
{
    public class FishFlockStateIdle : IFishFlockState
    {
        private float startTime;

        public void Enter(FishFlock fishFlock)
        {
            startTime = 0;
        }

        public void Exit(FishFlock fishFlock)
        {
        }

        public FishFlockStateId GetStateId()
        {
            return FishFlockStateId.Idle;
        }

        public void Update(FishFlock fishFlock)
        {
            // When TryCheckAndChangeSpecialState returns true the rest of the frame is skipped, so
            // the idle timer does not advance.
            if (fishFlock.TryCheckAndChangeSpecialState())
            {
                return;
            }
            startTime += Time.deltaTime;
            if (startTime >= fishFlock.conf.idleDuration)
            {
                fishFlock.stateMachine.ChangeStateByRandom();
            }
        }
    }
}
