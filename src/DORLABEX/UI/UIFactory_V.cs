/*
 * Runs the factory upgrade panel, showing the current and next factory and UAV values, the level,
 * and an upgrade or max button. ViewDidLoad caches the table and the layout tool. Opening the view
 * draws everything and subscribes to level and gold changes. A level change redraws the whole
 * panel, while a gold change only re-evaluates the button. The upgrade button only executes a
 * command, and the redraw happens through the FactoryLv subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DORLABEX.View;
using I2.Loc;
using FishIdle;
using DORLABEX.Math;
using DORLABEX.EventDispacher;
using DORLABEX.Advertisement;
using DORLABEX.Util;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;

namespace DORLABEX.UI
{
    public partial class UIFactory_V : ViewScriptBase
    {
        private const string TAG = "UIFactory_V";
        public UILayOutFixTool layOutFixTool;
        private FactoryTable _table;
        private SysBox _sysBox;
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            _sysBox = DataManager.Instance._sysBox;
            _table = _sysBox.totalCsvTablesSo.GetTable<FactoryTable>();
            // GetOrAddComponent makes sure a UILayOutFixTool exists even if the prefab lacks one,
            // so RefreshLayout never acts on a missing component.
            layOutFixTool = transform.GetOrAddComponent<UILayOutFixTool>();
        }

        /// <summary>
        /// Draws before subscribing, then calls RefreshBtn again after the click handler is
        /// attached. Refresh already calls RefreshBtn, so the button state is computed twice on
        /// open.
        /// </summary>
        public override void ViewDidOpen()
        {
            Refresh();
            _sysBox.playerData.FactoryLv.OnValueChanged.Add(HandlePD);
            _sysBox.playerData.goldCount.OnValueChanged.Add(HandlePD);
            _refBT_Grade.UIBtn.onClick.Add(OnUpgradeBtnClick);
            RefreshBtn();
        }

        public override void ViewWillClose()
        {
            _sysBox.playerData.FactoryLv.OnValueChanged.Remove(HandlePD);
            _sysBox.playerData.goldCount.OnValueChanged.Remove(HandlePD);
            _refBT_Grade.UIBtn.onClick.Remove(OnUpgradeBtnClick);
        }

        /// <summary>
        /// Overload picked for FactoryLv, whose trigger passes an int. A new level changes every
        /// value on the panel, so the whole panel is redrawn.
        /// </summary>
        private void HandlePD(int value)
        {
            Refresh();
        }

        /// <summary>
        /// Overload picked for goldCount, whose trigger passes a HugeNum. Gold affects only whether
        /// the cost is affordable, so only the button is refreshed.
        /// </summary>
        private void HandlePD(DORLABEX.Math.HugeNum value)
        {
            RefreshBtn();
        }

        private void OnUpgradeBtnClick()
        {
            CMD_FC_Upgrade cmd = new CMD_FC_Upgrade();
            cmd.Execute();
        }
        

        /// <summary>
        /// At max level, the "after" values and their arrow images are hidden and the next values
        /// are not computed, so GetFC_Next and GetUAV_Next are only called below max. The UAV panel
        /// and the robot tip are mutually exclusive, chosen by the UAV unlock flag.
        /// </summary>
        private void Refresh()
        {
            int curLv = _sysBox.playerData.FactoryLv.value;
            // Both level labels get the same text; for example, level 7 gives "LV.7".
            refUAVLv.text = refFactoryLv.text ="LV." + curLv.ToString();
            bool isMax = _table.IsMaxLv();

            HugeNum fcCur = _table.GetFC_Cur();
            HugeNum uavCur = _table.GetUAV_Cur();
            refFC_UpgradeBeforMess.TextFormate(fcCur.ToString());
            _refFC_LVImg.gameObject.SetActive(!isMax);
            refFC_UpgradeAfterMess.gameObject.SetActive(!isMax);
            
            refUAV_UpgradeBeforMess.text =  uavCur.ToString();
            _refUAV_LVImg.gameObject.SetActive(!isMax);
            refUAV_UpgradeAfterMess.gameObject.SetActive(!isMax);
            
            
            RefreshBtn();

            if (!isMax)
            {
                
                HugeNum fcNext = _table.GetFC_Next();
                refFC_UpgradeAfterMess.TextFormate(fcNext.ToString());
                HugeNum uavNext = _table.GetUAV_Next();
                refUAV_UpgradeAfterMess.text = uavNext.ToString();
            }
            
            
            
            
            bool unlcok = _sysBox.playerData.UAVUnlcok.value;
            refUAVPanel.gameObject.SetActive(unlcok);
            refUAVTipsRobot.gameObject.SetActive(!unlcok);
            RefreshLayout();
        }

        private void RefreshLayout()
        {
            layOutFixTool.RefreshLayout();
            
        }

        /// <summary>
        /// The upgrade and max buttons are always in opposite states. The cost is read only below
        /// max level, so GetCurCost is never called once the factory is maxed.
        /// </summary>
        void RefreshBtn()
        {
            bool isMax = _table.IsMaxLv();
            refBT_Grade.gameObject.SetActive(!isMax);

            refBT_max.gameObject.SetActive(isMax);
            if (isMax) return;

            HugeNum cost = _table.GetCurCost();
            refBT_Grade.SetStateUpgrade(cost);
        }
    }
}
