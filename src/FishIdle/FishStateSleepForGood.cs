using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// Parks the fish indefinitely by flagging it and deactivating its GameObject. Only an explicit
    /// change out of this state reactivates it.
    /// </summary>
    public class FishStateSleepForGood : IFishState
    {
        private IFishState stateMemory;

        public void Enter(FishBase fish)
        {
            fish.sleepForGood = true;

            fish.gameObject.SetActive(false);
        }

        public void Exit(FishBase fish)
        {
            fish.gameObject.SetActive(true);
        }

        public FishStateId GetStateId()
        {
            return FishStateId.SleepForGood;
        }

        public void Update(FishBase fish)
        { }
    }
}
