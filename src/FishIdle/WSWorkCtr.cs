/*
 * Per-workshop controller for the production display. Awake fetches the display refs and the
 * workshop table. Player-data events forward this workshop's fish material and product values to
 * the refs and refresh the product icon. Start builds the four-state machine and enters Start, and
 * Update ticks it every frame. The states reach back through this object for id, refs, table and
 * machine, and they mirror the current state into curStateId.
 */
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle.FSM;
using UnityEngine;

namespace FishIdle
{
    public class WSWorkCtr : SysBase
    {
        public int ws_id = 1;
        
        public WorkInfoRefs refs;
        public FSMStateMachine<FSM_WS_StateId> machine;

        /// <summary>
        /// Written by WS_BaseState.ChangeState on each transition, so it only mirrors the machine.
        /// </summary>
        public FSM_WS_StateId curStateId;
        
        public WorkShopTable table;

        public MgrBuff MgrBuff
        {
            get
            {
                return mgrBuff;
            }
        }

        protected override void Awake()
        {
            // The refs are fetched before base.Awake runs, so they are already set by the time the
            // base setup executes.
            refs = GetComponent<WorkInfoRefs>();
            base.Awake();
            table = totalCsvTablesSo.GetTable<WorkShopTable>();
        }


        protected override void AddEvent()
        {
            base.AddEvent();
            // The stage change uses the trigger that carries only the id, because the icon is
            // re-read from the table.
            playerData.WS_Stage.OnValueChangedTrigger.Add(OnWs_FishStageChanged);
            
            // These handlers receive the new value and pass it straight to the refs' left (fish
            // material) and right (product) number displays.
            playerData.WS_FishMat.OnValueChanged.Add(OnWS_FishMatChanged);
            playerData.WS_Product.OnValueChanged.Add(OnWS_ProductChanged);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.WS_Stage.OnValueChangedTrigger.Remove(OnWs_FishStageChanged);
            
            playerData.WS_FishMat.OnValueChanged.Remove(OnWS_FishMatChanged);
            playerData.WS_Product.OnValueChanged.Remove(OnWS_ProductChanged);
        }

        private void OnWs_FishStageChanged(int arg)
        {
            if(CheckWsId(arg))
            {
                RefreshIcon();
            }
        }

        void RefreshIcon()
        {
            var info = table.GetCurProductInfo(ws_id);
            refs.R_Icon.sprite = info.Icon;
        }

        private void OnWS_FishMatChanged(int arg1 , HugeNum arg2)
        {
            if(CheckWsId(arg1))
            {
                refs.OnValueChanged_L(arg2);
            }
        }
        private void OnWS_ProductChanged(int arg1 , HugeNum arg2)
        {
            if(CheckWsId(arg1))
            {
                refs.OnValueChanged_R(arg2);
            }
        }

        bool CheckWsId(int _wsid)
        {
            return _wsid == ws_id;
        }

        void Start()
        {
            RefreshIcon();
            // The machine must exist before the states are built, because each state's base
            // constructor takes ctr.machine.
            machine = new FSMStateMachine<FSM_WS_StateId>();
            // All four states are registered before ChangeState, so the Start state's Enter can
            // route at once to any of them.
            machine.RegisterState(new FSM_WS_1_StartState(this))
                   .RegisterState(new FSM_WS_2_NoFishMatState(this))
                   .RegisterState(new FSM_WS_3_WorkState(this))
                   .RegisterState(new FSM_WS_4_FullState(this))
                   .ChangeState(FSM_WS_StateId.Start);
            
        }

        void Update()
        {
            // Null until Start has run, so this depends on Unity calling Start before the first
            // Update.
            machine.Update();
        }

    }
}
