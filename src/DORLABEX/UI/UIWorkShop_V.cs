/*
 * Shows one workshop, chosen by the ws_id open argument, in whichever of the four states it
 * handles: locked, upgrading, ready to advance or at maximum. RefreshUI reads the saved state,
 * fills the matching panel from the workshop table's product data and wires the buttons to the
 * unlock, upgrade or advance command. The commands change player data, and the view learns of the
 * change through state and level listeners. These are added in ViewDidOpen, removed in
 * ViewWillClose, and call RefreshUI again. ViewDidLoad must run first, since it caches the box,
 * table and helpers that RefreshUI uses.
 */
using System;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Util;
using FishIdle;
using UnityEngine;
using UnityEngine.UI;


namespace DORLABEX.UI
{
    
    /// <summary>
    /// Serialized references are set on the component, and the read-only properties expose them to
    /// other code.
    /// </summary>
    [DisallowMultipleComponent]
    public class UIWorkShop_V : DORLABEX.View.ViewScriptBase
    {
        
        // UIWorkShop_V.cs
        [SerializeField] protected FishIdle.UpgradeBtn _refBT_Advance;
        [SerializeField] protected FishIdle.UpgradeBtn _refBT_Grade;
        [SerializeField] protected UnityEngine.UI.Button _refBT_Max;                     // UnityEngine.UI.Button
        [SerializeField] protected UnityEngine.RectTransform _refInfoAdvance;            // UnityEngine.RectTransform

        [SerializeField] protected UnityEngine.RectTransform _refInfoMax;                // UnityEngine.RectTransform

        [SerializeField] protected UnityEngine.RectTransform _refInfoUpgrade;            // UnityEngine.RectTransform

        [SerializeField] protected UnityEngine.UI.Image _refLockIcon;                    // UnityEngine.UI.Image

        [SerializeField] protected UnityEngine.UI.Image _refPanel_Lock;                  // UnityEngine.UI.Image

        [SerializeField] protected UnityEngine.UI.Image _refPanel_Unlock;                // UnityEngine.UI.Image

        [SerializeField] protected FishIdle.I2Label _refText_Title;
        [SerializeField] protected FishIdle.WSProductInfo _refWSInfoAdvance_L;  // 自定义类
        [SerializeField] protected FishIdle.WSProductInfo _refWSInfoAdvance_R;  // 自定义类
        [SerializeField] protected FishIdle.WSProductInfo _refWSInfoMax;        // 自定义类
        [SerializeField] protected FishIdle.WSProductInfo _refWSInfoUpgrade;    // 自定义类

        public UpgradeBtn refBT_Advance => _refBT_Advance;
        public UpgradeBtn refBT_Grade => _refBT_Grade;
        public Button refBT_Max => _refBT_Max;
        public RectTransform refInfoAdvance => _refInfoAdvance;
        public RectTransform refInfoMax => _refInfoMax;
        public RectTransform refInfoUpgrade => _refInfoUpgrade;
        public Image refLockIcon => _refLockIcon;
        public Image refPanel_Lock => _refPanel_Lock;
        public Image refPanel_Unlock => _refPanel_Unlock;
        public I2Label refText_Title => _refText_Title;
        public WSProductInfo refWSInfoAdvance_L => _refWSInfoAdvance_L;
        public WSProductInfo refWSInfoAdvance_R => _refWSInfoAdvance_R;
        public WSProductInfo refWSInfoMax => _refWSInfoMax;
        public WSProductInfo refWSInfoUpgrade => _refWSInfoUpgrade;
        private const string TAG = "UIWorkShop_V";

        /// <summary>
        /// Localization keys assigned to the cost, output and warehouse labels before their text is
        /// formatted.
        /// </summary>
        private string
            i2key1 = "workshop_rate_1",
            i2key2 = "workshop_price_1",
            i2key3 = "workshop_cy_1";

        UIWSActiveTool uiwsActive;
        SysBox sysBox;
        WorkShopTable table;

        /// <summary>
        /// Icon strings joined into label text: goldIcon goes before gold amounts and arrIcon
        /// between the _L and _R values.
        /// </summary>
        private string goldIcon = BrivaRioController.goldIcon;
        private string arrIcon = BrivaRioController.arrIcon;
        private int ws_id;

        /// <summary>
        /// State cached by the last RefreshUI; OnWSStateChanged compares against it to skip
        /// refreshes that would change nothing.
        /// </summary>
        public WSState state;


        /// <summary>
        /// Fetched or added in ViewDidLoad, then asked to rebuild the layout after each refresh.
        /// </summary>
        public UILayOutFixTool layOutFixTool;
        /// <summary>
        /// Left (_L) and right (_R) product figures for one workshop, as returned by
        /// WorkShopTable.GetCurProInfos. The upgrade panel shows both sides joined by an arrow, the
        /// advance panel gives each side its own block, and the max panel uses only _L.
        /// </summary>
        public class ProductData
        {
            public Sprite icon_L;
            public float barFill_L;
            public string name_L;
            public int Levle_L;
            public int stage_L;
            public DORLABEX.Math.HugeNum fishMatCostOnce_L;
            public DORLABEX.Math.HugeNum outPutPerMin_L;
            public DORLABEX.Math.HugeNum wareHouse_L;
            public Sprite icon_R;
            public float barFill_R;
            public string name_R;
            public int Levle_R;
            public int stage_R;
            public DORLABEX.Math.HugeNum fishMatCostOnce_R;
            public DORLABEX.Math.HugeNum outPutPerMin_R;
            public DORLABEX.Math.HugeNum wareHouse_R;
        }

        /// <summary>
        /// Caches the helper component, data box and workshop table. GetOrAddComponent makes a
        /// layout tool exist even when none was attached.
        /// </summary>
        public override void ViewDidLoad()
        {
            uiwsActive = GetComponent<UIWSActiveTool>();
            sysBox = MBSingleton<DataManager>.Instance._sysBox;
            table = sysBox.totalCsvTablesSo.GetTable<WorkShopTable>();
            layOutFixTool = gameObject.GetOrAddComponent<UILayOutFixTool>();
        }

        /// <summary>
        /// Reads the workshop ID from the open arguments before refreshing, so one view instance
        /// can show any workshop.
        /// </summary>
        public override void ViewWillOpen()
        {
            ws_id = _argOpen.Get<int>("ws_id");
            RefreshUI();
        }

        /// <summary>
        /// Sets the title key from ws_id, caches the state and fills only the branch for that
        /// state. A state outside the four leaves the panels as they were.
        /// </summary>
        void RefreshUI()
        {
            refText_Title.SetKey("D_main_lock_" + ws_id);
            state = sysBox.playerData.WS_States.Get(ws_id);
            uiwsActive.SetState(state);
            // Locked: the grade button is rewired to unlock, and shows the unlock cost and lock
            // icon from the workshop's table row.
            if (WSState.Lock == state)
            {
                // RemoveAll before Add keeps handlers from stacking across refreshes, so one click
                // runs one command.
                refBT_Grade.UIBtn.onClick.RemoveAll();
                refBT_Grade.UIBtn.onClick.Add(OnBtnClick_UnlockWS, 1000, true);
                var info = table.GetInfoByID(ws_id);
                refLockIcon.sprite = info.lockIcon;
                HugeNum cost = info.cost;
                refBT_Grade.SetStateUnlock(cost);
            }
            else if (WSState.UnLock_Upgrade == state)
            {
                // Upgrade: a single block shows the _L name, icon, bar and level. Cost, output and
                // stock show the _L value, an arrow, then the _R value.
                ProductData data = table.GetCurProInfos(ws_id);
                //路线 1
                refWSInfoUpgrade.icon.sprite = data.icon_L;
                refWSInfoUpgrade.bar.fillAmount = data.barFill_L;
                refWSInfoUpgrade.nameAndLv.I2_key = data.name_L;
                // The format joins the ws_id and stage digits before Lv{0}, so ws_id 2 at stage 3
                // and level 5 ends in 23 Lv5.
                refWSInfoUpgrade.nameAndLv.tmpFmt = $"产品{ws_id}{data.stage_L} Lv" + "{0}";
                refWSInfoUpgrade.nameAndLv.TextFormate(data.Levle_L.ToString());
                string cost = data.fishMatCostOnce_L.ToString() + arrIcon + data.fishMatCostOnce_R.ToString();
                refWSInfoUpgrade.cost.I2_key = i2key1;
                refWSInfoUpgrade.cost.TextFormate(cost);
                string output = goldIcon + data.outPutPerMin_L.ToString() + arrIcon + goldIcon + data.outPutPerMin_R.ToString();
                refWSInfoUpgrade.outPut.I2_key = i2key2;
                refWSInfoUpgrade.outPut.TextFormate(output);
                string stock = data.wareHouse_L.ToString() + arrIcon + data.wareHouse_R.ToString();
                refWSInfoUpgrade.wareHouse.I2_key = i2key3;
                refWSInfoUpgrade.wareHouse.TextFormate(stock);

                // The grade button now runs the upgrade command and shows the table's upgrade
                // cost.
                refBT_Grade.UIBtn.onClick.RemoveAll();
                refBT_Grade.UIBtn.onClick.Add(OnBtnClick_Upgrade, 1000, false);
                HugeNum upgradeCost = table.GetCost(ws_id);
                refBT_Grade.SetStateUpgrade(upgradeCost);
            }
            else if (WSState.Unlock_Advance == state)
            {
                // Advance: the _L and _R products each get a separate block with their own cost,
                // output and stock, and the separate advance button is wired.
                ProductData data = table.GetCurProInfos(ws_id);
                refWSInfoAdvance_L.icon.sprite = data.icon_L;
                refWSInfoAdvance_L.bar.fillAmount = data.barFill_L;
                refWSInfoAdvance_L.nameAndLv.I2_key = data.name_L;
                refWSInfoAdvance_L.nameAndLv.tmpFmt = $"产品{ws_id}{data.stage_L} Lv" + "{0}";
                refWSInfoAdvance_L.nameAndLv.TextFormate(data.Levle_L.ToString());

                refWSInfoAdvance_R.icon.sprite = data.icon_R;
                refWSInfoAdvance_R.bar.fillAmount = data.barFill_R;
                refWSInfoAdvance_R.nameAndLv.I2_key = data.name_R;
                refWSInfoAdvance_R.nameAndLv.tmpFmt = $"产品{ws_id}{data.stage_R} Lv" + "{0}";
                refWSInfoAdvance_R.nameAndLv.TextFormate(data.Levle_R.ToString());
                refWSInfoAdvance_L.cost.I2_key = i2key1;
                refWSInfoAdvance_L.cost.TextFormate(goldIcon + data.fishMatCostOnce_L.ToString());
                refWSInfoAdvance_R.cost.I2_key = i2key1;
                refWSInfoAdvance_R.cost.TextFormate(goldIcon + data.fishMatCostOnce_R.ToString());
                refWSInfoAdvance_L.outPut.I2_key = i2key2;
                refWSInfoAdvance_L.outPut.TextFormate(data.outPutPerMin_L.ToString());
                refWSInfoAdvance_R.outPut.I2_key = i2key2;
                refWSInfoAdvance_R.outPut.TextFormate(data.outPutPerMin_R.ToString());
                refWSInfoAdvance_L.wareHouse.I2_key = i2key3;
                refWSInfoAdvance_L.wareHouse.TextFormate(data.wareHouse_L.ToString());
                refWSInfoAdvance_R.wareHouse.I2_key = i2key3;
                refWSInfoAdvance_R.wareHouse.TextFormate(data.wareHouse_R.ToString());

                refBT_Advance.UIBtn.onClick.RemoveAll();
                refBT_Advance.UIBtn.onClick.Add(OnBtnClick_Advance, 1000, false);

                HugeNum upgradeCost = table.GetCost(ws_id);
                // The cost label is written directly with an x prefix before SetStateAdvance
                // receives the same cost.
                refBT_Advance.costLabel.text = "x" + upgradeCost.ToString();
                refBT_Advance.SetStateAdvance(upgradeCost);
            }
            else if (WSState.Unlock_Max == state)
            {
                // Max: only the _L product is shown, and no button is rewired in this branch.
                ProductData data = table.GetCurProInfos(ws_id);
                refWSInfoMax.icon.sprite = data.icon_L;
                refWSInfoMax.bar.fillAmount = data.barFill_L;
                refWSInfoMax.nameAndLv.I2_key = data.name_L;
                refWSInfoMax.nameAndLv.tmpFmt = $"产品{ws_id}{data.stage_L} Lv" + "{0}";
                refWSInfoMax.nameAndLv.TextFormate(data.Levle_L.ToString());

                refWSInfoMax.cost.I2_key = i2key1;
                refWSInfoMax.cost.TextFormate(data.fishMatCostOnce_L.ToString());
                refWSInfoMax.outPut.I2_key = i2key2;
                refWSInfoMax.outPut.TextFormate(goldIcon + data.outPutPerMin_L.ToString());
                refWSInfoMax.wareHouse.I2_key = i2key3;
                refWSInfoMax.wareHouse.TextFormate(data.wareHouse_L.ToString());
            }
            // The layout is rebuilt now and twice more through CoroutineManager.Invoke with
            // arguments 1 and 2, so sizes that depend on the new text are computed again later.
            layOutFixTool.RefreshLayout();
            CoroutineManager.Invoke(() => { layOutFixTool.RefreshLayout(); }, 1);
            CoroutineManager.Invoke(() => { layOutFixTool.RefreshLayout(); }, 2);
        }


        /// <summary>
        /// Each click handler builds a fresh command for the current ws_id and runs it. The view is
        /// redrawn by the data listeners, not by the handler.
        /// </summary>
        void OnBtnClick_UnlockWS()
        {
            var cmd = new CMD_WS_Ulock(ws_id);
            cmd.Execute();
        }

        void OnBtnClick_Upgrade()
        {
            var cmd = new CMD_WS_Upgrade(ws_id);
            cmd.Execute();
        }


        void OnBtnClick_Advance()
        {
            var cmd = new CMD_WS_Advance(ws_id);
            cmd.Execute();
        }


        /// <summary>
        /// Subscribes to workshop state and level changes while the view is open; ViewWillClose
        /// removes the same handlers, so the two must stay paired.
        /// </summary>
        public override void ViewDidOpen()
        {
            sysBox.playerData.WS_States.OnValueChanged.Add(OnWSStateChanged, 1000, false);
            sysBox.playerData.WS_Level.OnValueChanged.Add(OnWSLevelChanged, 1000, false);

            CoroutineManager.Invoke(() => { layOutFixTool.RefreshLayout(); }, 1);
            CoroutineManager.Invoke(() => { layOutFixTool.RefreshLayout(); }, 2);
        }

        /// <summary>
        /// Ignores other workshops, and refreshes only when the new state differs from the cached
        /// one.
        /// </summary>
        void OnWSStateChanged(int arg1, WSState arg2)
        {
            if (arg1 != ws_id) return;
            if (state != arg2) RefreshUI();
        }


        /// <summary>
        /// Unlike the state handler, this refreshes on every level change for this workshop.
        /// </summary>
        void OnWSLevelChanged(int arg1, int arg2)
        {
            if (arg1 != ws_id) return;

            RefreshUI();
        }


        /// <summary>
        /// Removes the listeners added in ViewDidOpen, so a closed view no longer refreshes.
        /// </summary>
        public override void ViewWillClose()
        {
            sysBox.playerData.WS_States.OnValueChanged.Remove(OnWSStateChanged);
            sysBox.playerData.WS_Level.OnValueChanged.Remove(OnWSLevelChanged);
        }


        public override void ViewDidClose()
        {
        }
    }
}
