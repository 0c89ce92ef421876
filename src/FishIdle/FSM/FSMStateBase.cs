/*
 * A generic finite state machine keyed by state ids. States are kept in a dictionary. ChangeState
 * exits the current state, swaps the id and enters the new one, and Update forwards to whichever
 * state the current id maps to. State base classes keep the machine they were built with so they
 * can request transitions through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle.FSM
{
    /// <summary>
    /// 抽象状态基类
    /// </summary>
    public abstract class FSMStateBase<S> : IChangeState<S>
    {
        FSMStateMachine<S> _stateMachine;

        protected FSMStateBase(FSMStateMachine<S> machine)
        {
            _stateMachine = machine;
        }

        public virtual void ChangeState(S stateId)
        {
            _stateMachine.ChangeState(stateId);
        }
    }

    public class FSMStateMachine<S>
    {
        public Dictionary<S, IState<S>> states;

        public S currentStateId { get; set; }

        public FSMStateMachine()
        {
            states = new Dictionary<S, IState<S>>();
        }

        /// <summary>
        /// 注册
        /// </summary>
        public FSMStateMachine<S> RegisterState(IState<S> state, int weight = 0)
        {
            // Indexer assignment, so registering a second state with the same id replaces the
            // first.
            states[state.StateId] = state;
            return this;
        }

        public IState<S> GetState(S stateId)
        {
            bool re = states.TryGetValue(stateId, out var state);
            if (!re)
            {
                // A missing id is reported only when the current id is not the default value, so a
                // machine that has not left its default id stays quiet.
                if (!currentStateId.Equals(default(S)))
                {
                    Debug.LogError($"没有找到对应的");
                }

                return null;
            }

            return states[stateId];
        }

        public FSMStateMachine<S> ChangeState(S newStateId)
        {
            // The null-conditional calls let a transition from an unregistered or default id skip
            // Exit without failing.
            GetState(currentStateId)?.Exit();
            currentStateId = newStateId;
            GetState(currentStateId)?.Enter();
            return this;
        }

        /// <summary>
        /// 更新FSMState状态机
        /// </summary>
        public void Update()
        {
            var state = GetState(currentStateId);
            state?.Update();
        }
    }
}
