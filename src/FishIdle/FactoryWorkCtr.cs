/*
 * Owns the factory's finite state machine. On Start it builds the machine, registers the work,
 * full-material, no-fish and start states, enters Start, and then ticks the machine every frame.
 * It also forwards changes of FC_Fish and FC_FishMaterial to the left and right value handlers on
 * its WorkInfoRefs.
 */
using DL;
using EventDispacher = DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle.FSM;
using UnityEngine;

namespace FishIdle
{
    public class FactoryWorkCtr : SysBase
    {
        private FSMStateMachine<FCStateId>   _stateMachine;
        public FSMStateMachine<FCStateId>    StateMachine => _stateMachine;
        [HideInInspector] public WorkInfoRefs _refs;

        public FCStateId curStateId;
        protected override void Awake()
        {
            // AddEvent subscribes handlers that live on _refs, so _refs must be assigned before
            // AddEvent can run.
            _refs = GetComponent< WorkInfoRefs >();
            base.Awake();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.FC_Fish.OnValueChanged.Add( new EventDispacher.SignalHandler< HugeNum >( _refs.OnValueChanged_L ) );
            playerData.FC_FishMaterial.OnValueChanged.Add( new EventDispacher.SignalHandler< HugeNum >( _refs.OnValueChanged_R ) );
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.FC_Fish.OnValueChanged.Remove( new EventDispacher.SignalHandler< HugeNum >( _refs.OnValueChanged_L ) );
            playerData.FC_FishMaterial.OnValueChanged.Remove( new EventDispacher.SignalHandler< HugeNum >( _refs.OnValueChanged_R ) );
        }

        /// <summary>
        /// Exposes the inherited buff manager so that states can reach it through
        /// FC_BaseState.mgrBuff.
        /// </summary>
        public MgrBuff MgrBuff => mgrBuff;


        private void Start()
        {
            // The machine is assigned before the states are built because each state's constructor
            // reads StateMachine.
            _stateMachine = new FSMStateMachine< FCStateId >();
            _stateMachine.RegisterState( new FC_WorkState( this ) )
                         .RegisterState( new FC_FullFishMat( this ) )
                         .RegisterState( new FC_NoFishState( this ) )
                         .RegisterState( new FC_StartState( this ) );
            _stateMachine.ChangeState( FCStateId.Start );
        }

        private void Update()
        {
            _stateMachine.Update();
        }


    }
}
