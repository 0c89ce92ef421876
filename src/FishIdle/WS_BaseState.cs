/*
 * Shared base for the workshop states. It provides shortcuts to the controller's id, refs, table
 * and buff manager, and reaches player data through the system box taken at construction. It
 * subscribes to or unsubscribes from five player-data value events in one call, each routed to an
 * empty virtual hook that states override. It also supplies the fish-material and fullness checks
 * and records each transition on the controller.
 */
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle.FSM;

namespace FishIdle
{
    public abstract class WS_BaseState : FSMStateBase<FSM_WS_StateId> , IChangeState<FSM_WS_StateId>
    {
        public WSWorkCtr Ctr;
        
        #region 快捷方式
        /// <summary>
        /// These shortcuts read through Ctr on every access, so they follow changes made to the
        /// controller. sysBox, by contrast, is captured once.
        /// </summary>
        protected int     ws_id     => Ctr.ws_id;
        public     WorkInfoRefs refs      => Ctr.refs;
        protected SysBox sysBox;
        protected PlayerData playerData => sysBox.playerData;
        protected WorkShopTable table => Ctr.table;
        
        protected MgrBuff mgrBuff => Ctr.MgrBuff;
        #endregion

        protected WS_BaseState(WSWorkCtr ctr):base(ctr.machine)
        {
            this.Ctr = ctr;
            // Captured once per state, so playerData always comes from this system box instance.
            sysBox   = MBSingleton<DataManager>.Instance._sysBox;
        }


        /// <summary>
        /// Only the hooks a state overrides do anything. Each state pairs this call in Enter with
        /// RemoveEvents in Exit.
        /// </summary>
        protected virtual void AddEvents()
        {
            playerData.WS_FishMat.OnValueChanged.Add(OnWSFishMatChanged);
            playerData.WS_Product.OnValueChanged.Add(OnWSProductChanged);
            playerData.WS_Level.OnValueChanged   .Add(OnWSLevelChanged);
            playerData.WS_Stage.OnValueChanged   .Add(OnWSStageChanged);
            playerData.WS_States.OnValueChanged  .Add(OnWSStatesChanged);
        }


        protected virtual void RemoveEvents()
        {
            playerData.WS_FishMat.OnValueChanged.Remove(OnWSFishMatChanged);
            playerData.WS_Product.OnValueChanged.Remove(OnWSProductChanged);
            playerData.WS_Level.OnValueChanged  .Remove(OnWSLevelChanged);
            playerData.WS_Stage.OnValueChanged  .Remove(OnWSStageChanged);
            playerData.WS_States.OnValueChanged .Remove(OnWSStatesChanged);
        }

        protected virtual void OnWSStatesChanged(int _wsId , WSState state)
        {
        }

        protected virtual void OnWSStageChanged(int _wsId , int arg2)
        {
        }


        protected bool CheckId(int _wsId)
        {
            return _wsId == ws_id;
        }

        protected virtual void OnWSProductChanged(int _wsId , HugeNum _value)
        {
        }

        protected virtual void OnWSFishMatChanged(int _wsId , HugeNum _value)
        {
        }

        protected virtual void OnWSLevelChanged(int _wsId , int _lv)
        {
        }




        /// <summary>
        /// Strictly positive counts as having material, so zero means none.
        /// </summary>
        protected bool IsHavFishMat()
        {
            return playerData.WS_FishMat.Get(ws_id).IsPositive();
        }

        /// <summary>
        /// Fullness is decided by the table for this workshop id.
        /// </summary>
        protected bool IsProductFull()
        {
            return table.IsProductFull(ws_id);
        }


        /// <summary>
        /// The base transition runs first, and then the target id is stored on the controller.
        /// </summary>
        public override void ChangeState(FSM_WS_StateId stateId)
        {
            base.ChangeState(stateId);
            Ctr.curStateId = stateId;
        }

    }
}
