/*
 * Sets up a floating reward as a MonoBehaviour that drives a three-state machine (Birth, ALive,
 * Sleep) over a shared FSMStateMachine, entering Birth at Start; every state's Enter, Update and
 * Exit are currently empty.
 */
using FishIdle.FSM;
using Sirenix.Utilities;
using UnityEngine;

namespace FishIdle
{
    public class FloatingReward:SysBase
    {
        public  FishIdle.FSM.FSMStateMachine<FRState> _machine;
        private void Start()
        {
            // The machine must exist before the states are built, because each state's base
            // constructor reads ctr._machine from this component.
            _machine=new FSMStateMachine<FRState>();
            _machine.RegisterState(new FR_1_Birth(this))
                .RegisterState(new FR_2_Alive(this))
                .RegisterState(new FR_3_Sleep(this))
                .ChangeState(FRState.Birth);
        }
    }

    public class FRStateBase : FSMStateBase<FRState>
    {
        /// <summary>
        /// Binds the state to the controller's machine, so it must be constructed after _machine is
        /// assigned.
        /// </summary>
        public FRStateBase(FloatingReward ctr) : base(ctr._machine)
        {
            
        }
    }

    public class FR_1_Birth : FRStateBase, IState<FRState>, IChangeState<FRState>
    {
        public FRState StateId { get; } = FRState.Birth;

        public FR_1_Birth(FloatingReward ctr) : base(ctr)
        {
        }

        public void Enter()
        {
        }

        public void Update()
        {
        }

        public void Exit()
        {
        }
    }
    
    public class FR_2_Alive : FRStateBase, IState<FRState>, IChangeState<FRState>
    {
        public FRState StateId { get; } = FRState.ALive;

        public FR_2_Alive(FloatingReward ctr) : base(ctr)
        {
        }

        public void Enter()
        {
            
        }

        public void Update()
        {
        }

        public void Exit()
        {
            
        }
    }
    
    public class FR_3_Sleep : FRStateBase, IState<FRState>, IChangeState<FRState>
    {
        public FRState StateId { get; } = FRState.Sleep;

        public FR_3_Sleep(FloatingReward ctr) : base(ctr)
        {
        }

        public void Enter()
        {
            
        }

        public void Update()
        {
            
        }

        public void Exit()
        {
        }
    }
}
