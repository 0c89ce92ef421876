/*
 * Generic state machine keyed by state id. States are registered by id; ChangeState calls Exit on
 * the old state before Enter on the new one, and Update forwards only to the current state. Each
 * id also stores a weight.
 */
using System;
using System.Collections.Generic;

namespace FishIdle.Game
{
    public class StateMachine<TTarget, TState, TStateID> where TState : IBaseState<TTarget, TStateID>
    {
        public Dictionary<TStateID, TState> states;
        public  Dictionary<TStateID,int>    weights;
        public       TState    currState    = default;
        public bool            hasState;

        public StateMachine()
        {
            states  = new Dictionary<TStateID, TState>();
            weights = new Dictionary<TStateID, int>();
        }

        public void RegisterState(TState newState, TStateID newStateID, int weight = 0)
        {
            // Registering an id again replaces the earlier state and weight.
            states[newStateID]  = newState;
            weights[newStateID] = weight;
        }

        public void Reset()
        {
            hasState  = false;
            currState = default;
        }

        public bool GetStateById(TStateID stateID, out TState state)
        {
            if (states.TryGetValue(stateID, out state))
            {
                return true;
            }

            state = default;
            return false;
        }

        public bool ChangeState(TTarget target, TStateID newStateID)
        {
            // Changing to the current id returns false without re-running Enter; an unknown id
            // also returns false and keeps the current state.
            if (hasState && EqualityComparer<TStateID>.Default.Equals(newStateID, currState.stateID))
            {
                return false;
            }

            if (GetStateById(newStateID, out var newState))
            {
                TState prevState = currState;
                bool   hadState  = hasState;
                // hasState is false while prevState.Exit runs, and a state set by a nested
                // ChangeState there is overwritten by newState just after.
                currState = default;
                hasState  = false;

                if (hadState)
                {
                    prevState.Exit(target);
                }

                hasState  = true;
                currState = newState;
                // currState already points at the new state when Enter runs, so a ChangeState from
                // inside Enter compares against it and can move on at once, as
                // TreasureState_Hitted does.
                currState.Enter(target);
                return true;
            }

            return false;
        }

        public void Update(TTarget target)
        {
            if (hasState)
            {
                currState.Update(target);
            }
        }
    }
}
