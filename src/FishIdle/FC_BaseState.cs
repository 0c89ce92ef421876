/*
 * Common base for the factory's state-machine states. Each state is bound to a FactoryWorkCtr,
 * registers with that controller's state machine, and caches the shared player data, work refs and
 * factory table. Subclasses can react to fish and fish-material changes by overriding the two
 * handlers and calling AddEvents and RemoveEvents as a pair.
 */
using DL;
using EventDispacher = DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle.FSM;

namespace FishIdle
{
    public abstract class FC_BaseState : FSMStateBase< FCStateId >
    {
        /// <summary>
        /// ctr.StateMachine must already exist when a state is constructed. FactoryWorkCtr
        /// therefore creates the machine before it builds and registers any state.
        /// </summary>
        public FC_BaseState( FactoryWorkCtr ctr ) : base( ctr.StateMachine )
        {
            Ctr     = ctr;
            refs    = ctr._refs;
            _sysBox = DataManager.Instance._sysBox;
            _factoryTable = _sysBox.totalCsvTablesSo.GetTable<FactoryTable>();
        }

        protected    PlayerData              playerData => _sysBox.playerData;
        protected    SysBox                  _sysBox;
        protected    MgrBuff                 mgrBuff => Ctr.MgrBuff;
        public       FactoryWorkCtr          Ctr;
        public       WorkInfoRefs            refs;
        protected    FactoryTable            _factoryTable;

        protected virtual void AddEvents()
        {
            playerData.FC_Fish.OnValueChangedTrigger.Add( new EventDispacher.SignalHandler( OnFCFishChanged ) );
            playerData.FC_FishMaterial.OnValueChangedTrigger.Add( new EventDispacher.SignalHandler( OnFCFishMaterialChanged ) );
        }

        protected virtual void RemoveEvents()
        {
            playerData.FC_Fish.OnValueChangedTrigger.Remove( new EventDispacher.SignalHandler( OnFCFishChanged ) );
            playerData.FC_FishMaterial.OnValueChangedTrigger.Remove( new EventDispacher.SignalHandler( OnFCFishMaterialChanged ) );
        }

        protected virtual void OnFCFishChanged()
        {
        }

        protected virtual void OnFCFishMaterialChanged()
        {
        }

        /// <summary>
        /// curStateId is written before the event is emitted. Listeners such as FactoryModelCtr,
        /// which read curStateId rather than the argument, therefore see the new state.
        /// </summary>
        public override void ChangeState( FCStateId stateId )
        {
            base.ChangeState( stateId );
            Ctr.curStateId = stateId;
            GlobalEvent.OnFCStateChanged.Emit( stateId );
        }
    }
}
