using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// Waits in place for conf.idleDuration seconds, then asks the machine for a weighted random
    /// next state. Special states checked each frame can cut the wait short.
    /// </summary>
    public class FishStateIdle : IFishState
    {
        private float startTime;

        public void Enter(FishBase fishBase)
        {
            // Reset on every Enter. If the random pick lands on Idle again, re-entering restarts
            // the timer.
            startTime = 0;

            fishBase.SetTrigger("swim");
        }

        public void Exit(FishBase fishBase)
        { }

        public FishStateId GetStateId()
        {
            return FishStateId.Idle;
        }

        public void Update(FishBase fishBase)
        {
            if (fishBase.TryCheckAndChangeSpecialState())
            {
                return;
            }

            startTime += Time.deltaTime;
            if (startTime >= fishBase.conf.idleDuration)
            {
                fishBase.stateMachine.ChangeStateByRandom();
            }
        }
    }
}
