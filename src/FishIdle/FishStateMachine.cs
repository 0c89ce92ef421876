using UnityEngine;
namespace FishIdle
{
    //鱼AI 状态机

    public class FishStateMachine
    {
        public IFishState[] states;
        public FishBase fishBase;
        public FishStateId currentStateId;

        private int[] weights;

        public FishStateMachine(FishBase fish)
        {
            fishBase = fish;
            // Sizing by the enum's name count assumes the values run from 0 to count−1.
            int stateCount = System.Enum.GetNames(typeof(FishStateId)).Length;
            states = new IFishState[stateCount];
            weights = new int[stateCount];
            weights.Initialize();
        }

        //随机状态
        private FishStateId RandomStateId()
        {
            int totalWeight = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                totalWeight += weights[i];
            }
            // Draws 1 to totalWeight inclusive. With weights 3 and 1 in ascending slots, 1–3
            // selects the first slot and 4 selects the second.
            int rndValue = Random.Range(1, totalWeight + 1);

            int start = 1;
            int resIdx = 0;

            for (int i = 0; i < weights.Length; i++)
            {
                // Zero-weight slots take no part of the range.
                if (weights[i] <= 0) continue;

                if (rndValue >= start && rndValue < start + weights[i])
                {
                    resIdx = i;
                    break;
                }
                else
                {
                    start += weights[i];
                }
            }

            // If every weight is zero, nothing matches and slot 0 is returned.
            return (FishStateId)resIdx;
        }

        public void RegisterState(IFishState fishState, int weight = 0)
        {
            int index = (int)fishState.GetStateId();
            states[index] = fishState;
            // Registering the same id again replaces the earlier state and weight.
            weights[index] = weight;
        }

        public IFishState GetState(FishStateId stateId)
        {
            int index = (int)stateId;
            return states[index];
        }

        public void Update()
        {
            var state = GetState(currentStateId);
            state?.Update(fishBase);
        }

        public void ChangeState(FishStateId newStateId)
        {
            var state1 = GetState(currentStateId);
            // Exit then Enter run even when the new id equals the current one, which restarts that
            // state.
            state1?.Exit(fishBase);

            currentStateId = newStateId;

            var state2 = GetState(currentStateId);
            state2?.Enter(fishBase);
        }

        public void ChangeStateByRandom()
        {
            FishStateId resIndex = RandomStateId();

            ChangeState(resIndex);
        }
    }
}
