/*
 * Weighted state machine for a fish flock. States are stored in an array indexed by their
 * FishFlockStateId, and each state's registered weight sets how often ChangeStateByRandom picks
 * it. ChangeState exits the current state before entering the new one, and the null checks pass
 * over unregistered ids silently.
 */
using System;

namespace FishIdle
{
    public class FishFlockStateMachine
    {
        public IFishFlockState[] states;
        public FishFlock fishFlock;
        public FishFlockStateId currentStateId;
        private int[] weights;

        public FishFlockStateMachine(FishFlock flock)
        {
            fishFlock = flock;
            // Ids are used directly as indices, so this size fits only if the enum values run from
            // 0 to count - 1.
            int stateCount = Enum.GetNames(typeof(FishFlockStateId)).Length;
            states = new IFishFlockState[stateCount];
            weights = new int[stateCount];
            weights.Initialize();
        }

        /// <summary>
        /// Draws a value in 1..totalWeight (Range's int maximum is exclusive) and walks the
        /// positive weights as consecutive bands. With weights 0, 3, 1 the total is 4: values 1 to
        /// 3 select index 1 and 4 selects index 2. Zero-weight states are never picked, and if
        /// every weight is zero the result is index 0.
        /// </summary>
        private FishFlockStateId RandomStateId()
        {
            int totalWeight = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                totalWeight += weights[i];
            }

            // 生成随机数  
            int randomValue = UnityEngine.Random.Range(1, totalWeight + 1);

            // 根据权重选择状态  
            int currentWeight = 1;
            int selectedState = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                if (weights[i] > 0)
                {
                    if (randomValue >= currentWeight && randomValue < currentWeight + weights[i])
                    {
                        selectedState = i;
                        break;
                    }

                    currentWeight += weights[i];
                }
            }

            return (FishFlockStateId)selectedState;
        }

        /// <summary>
        /// Registering an id again replaces its state and weight. The default weight of 0 keeps a
        /// state out of random selection, so it can only be reached through ChangeState.
        /// </summary>
        public void RegisterState(IFishFlockState flockState, int weight = 0)
        {
            var i = (int)flockState.GetStateId();
            states[i] = flockState;
            weights[i] = weight;
        }

        public IFishFlockState GetState(FishFlockStateId stateId)
        {
            var i = (int)stateId;
            return states[i];
        }

        public void Update()
        {
            GetState(currentStateId)?.Update(fishFlock);
        }

        /// <summary>
        /// Changing to the current id exits and re-enters that state. Before any change,
        /// currentStateId holds the enum's zero value, so the first call exits that state if it is
        /// registered.
        /// </summary>
        public void ChangeState(FishFlockStateId newStateId)
        {
            GetState(currentStateId)?.Exit(fishFlock);
            currentStateId = newStateId;
            GetState(currentStateId)?.Enter(fishFlock);
        }

        public void ChangeStateByRandom()
        {
            ChangeState(RandomStateId());
        }
    }
}
