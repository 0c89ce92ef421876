/*
 * Drives the boat weapon panel, which shows the current weapon, optionally the next weapon, and
 * one of three action buttons. The panel reads everything from the player data and from
 * BoatWeaponTable. RefreshUI is the single redraw path: it runs when the view opens, and again
 * whenever the weapon level, weapon id or gold changes while the view is open. The two buttons
 * only create and execute upgrade or forward commands. Their visible effect arrives later through
 * those player-data triggers. ViewDidLoad must run before the other hooks, because it creates
 * _sysBox and _table and fills btns.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.View;
using DORLABEX.Math;
using FishIdle;

namespace DORLABEX.UI
{
    public partial class UIBoatWeapon_V : ViewScriptBase
    {
        private const string TAG = "UIWeapon_V";
        private SysBox _sysBox;
        private BoatWeaponTable _table;
        
        /// <summary>
        /// Filled in ViewDidLoad from refBT_Grade, refBT_Forward and refBT_max in that order.
        /// SetActiveState relies on that order.
        /// </summary>
        public GameObject[] btns = new GameObject[3]; //0:升级 1：前进 2：max
        private UpgradeBtn _upgradeBtn;

        /// <summary>
        /// Set to -1 in ViewDidLoad and not read anywhere in this class.
        /// </summary>
        private int wid = -1;

        public UILayOutFixTool fixTool;
        public override void ViewDidLoad()
        {
            _sysBox = new SysBox();
            _table = _sysBox.totalCsvTablesSo.GetTable<BoatWeaponTable>();
            btns[0] = refBT_Grade.gameObject;
            _upgradeBtn = refBT_Grade.GetComponent<UpgradeBtn>();
            btns[1] = refBT_Forward.gameObject;
            btns[2] = refBT_max.gameObject;

            wid = -1;
            fixTool = GetComponent<UILayOutFixTool>();
        }
        
        public override void ViewWillOpen()
        {
            RefreshUI();
        }

        #region 方法

        
        /// <summary>
        /// Chooses one of three layouts. If the ammo is full, only the max button shows. If the
        /// weapon is at max level, the forward button shows, along with the next weapon at +1.
        /// Otherwise the upgrade button shows, with current-to-next stats: at level 3 it shows
        /// GetAtk(3)→GetAtk(4) and GetWareHouse(3)→GetWareHouse(4). The name, fill bar, "+lv" label
        /// and model of the first panel are set before the branch, for all three layouts.
        /// </summary>
        private void RefreshUI()
        {
            bool isFull = _table.IsWeaponFull();
            BoatWeaponInfo info = _table.GetCurInfo();
            int id = _sysBox.playerData.BoatWeaponID.value;
            int lv = _sysBox.playerData.BoatWeaponLevel.value;
            refUIBoatWeaponInfo_1.nameLv.I2_key = info.nameI2Key;
            refUIBoatWeaponInfo_1.bar.fillAmount = _table.GetFillAmount();
            refUIBoatWeaponInfo_1.nameLv.TextFormate("+" + lv);
            refUIBoatWeaponInfo_1.SetModel(info.Boatweapon_UI);
            if (isFull)
            {//弹药已经满了，只能前进到下个炮台
                SetActiveState(2);
                refUIBoatWeaponInfo_2.gameObject.SetActive(false);
                refUIBoatWeaponInfo_1.nameLv.I2_key = info.nameI2Key;
                refUIBoatWeaponInfo_1.AtkInfo.TextFormate(BrivaRioController.CurVlaue(info.GetAtk(lv)));
                refUIBoatWeaponInfo_1.WareHouseInfo.TextFormate(BrivaRioController.CurVlaue(info.GetWareHouse(lv)));
            }
            else if (_table.IsMaxLevel())
            {//当前炮台达到满级，下一个炮台可以领取升级
                refUIBoatWeaponInfo_2.gameObject.SetActive(true);
                SetActiveState(1);
                refUIBoatWeaponInfo_1.AtkInfo.TextFormate(BrivaRioController.CurVlaue(info.GetAtk(lv)));
                refUIBoatWeaponInfo_1.WareHouseInfo.TextFormate(BrivaRioController.CurVlaue(info.GetWareHouse(lv)));
                BoatWeaponInfo nextInfo = _table.GetNextInfo();
                refUIBoatWeaponInfo_2.bar.fillAmount = _table.GetNextFillAmount();
                refUIBoatWeaponInfo_2.nameLv.I2_key = nextInfo.nameI2Key;
                // The next weapon always starts at level 1, so its stats are read with GetAtk(1)
                // and GetWareHouse(1).
                refUIBoatWeaponInfo_2.nameLv.TextFormate("+1");
                refUIBoatWeaponInfo_2.AtkInfo.TextFormate(BrivaRioController.NextVlaue(nextInfo.GetAtk(1)));
                refUIBoatWeaponInfo_2.WareHouseInfo.TextFormate(BrivaRioController.NextVlaue(nextInfo.GetWareHouse(1)));
                refUIBoatWeaponInfo_2.SetModel(nextInfo.Boatweapon_UI, true);
            }
            else
            {
                refUIBoatWeaponInfo_2.gameObject.SetActive(false);
                SetActiveState(0);
                
                HugeNum cost = _table.GetCost();
                
                refUIBoatWeaponInfo_1.nameLv.TextFormate("+" + lv);
                refUIBoatWeaponInfo_1.AtkInfo.TextFormate(BrivaRioController.UpgradeValue(info.GetAtk(lv), info.GetAtk(lv + 1)));
                refUIBoatWeaponInfo_1.WareHouseInfo.TextFormate(BrivaRioController.UpgradeValue(info.GetWareHouse(lv), info.GetWareHouse(lv + 1)));
                // Must come after SetActiveState(0), because RefreshBtnAble only updates the
                // upgrade button while it is active.
                RefreshBtnAble();
            }
            // Runs after the panels and buttons have been shown or hidden, so the layout is
            // rebuilt from the final visibility.
            fixTool.RefreshLayout();
        }

        private void RefreshBtnAble()
        {
            if (refBT_Grade.gameObject.activeSelf)
            {
                var cost = _table.GetCost();
                refBT_Grade.SetStateUpgrade(cost);
            }
        }

        #endregion

        /// <summary>
        /// Activates exactly the button whose btns index matches and hides the other two. An index
        /// outside 0–2 hides all three.
        /// </summary>
        private void SetActiveState(int index)
        {
            btns[0].SetActive(index == 0);
            btns[1].SetActive(index == 1);
            btns[2].SetActive(index == 2);
        }
        /// <summary>
        /// Each handler added here must be removed with the same delegate in ViewWillClose.
        /// Otherwise a closed view would keep redrawing on player-data changes.
        /// </summary>
        public override void ViewDidOpen()
        {
            refBT_Grade.UIBtn.onClick.Add(OnUpgradeBtnClick);
            refBT_Forward.onClick.Add(OnForwardBtnClick);
            _sysBox.playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(HandlePD);
            _sysBox.playerData.BoatWeaponID.OnValueChangedTrigger.Add(HandlePD);
            _sysBox.playerData.goldCount.OnValueChangedTrigger.Add(HandlePD);
        }

        public override void ViewWillClose()
        {
            refBT_Grade.UIBtn.onClick.Remove(OnUpgradeBtnClick);
            refBT_Forward.onClick.Remove(OnForwardBtnClick);
            _sysBox.playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove(HandlePD);
            _sysBox.playerData.BoatWeaponID.OnValueChangedTrigger.Remove(HandlePD);
            _sysBox.playerData.goldCount.OnValueChangedTrigger.Remove(HandlePD);
        }
        /// <summary>
        /// Every subscribed trigger causes a full redraw, so a gold change also re-evaluates the
        /// layout branch and the upgrade cost.
        /// </summary>
        private void HandlePD()
        {
            RefreshUI();
        }
        private void OnUpgradeBtnClick()
        {
            CMD_BW_Upgrade cmd = new CMD_BW_Upgrade();
            cmd.Execute();
        }
        private void OnForwardBtnClick()
        {
            var cmd = new CMD_BW_Forward();
            cmd.Execute();
        }
        
        public override void ViewDidClose()
        {
        }
    }
}
