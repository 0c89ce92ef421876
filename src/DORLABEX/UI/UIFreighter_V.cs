/*
 * Shows the freighter panel: level, name, progress bar, warehouse capacity text, the freighter
 * model, and which of three buttons is visible (upgrade, advance or max). All of this is read from
 * FreighterTable and PlayerData. RefreshUI runs on open and again on every FreighterLevel change
 * through the subscription made in ViewDidOpen. The upgrade and advance clicks only execute
 * commands and rely on that subscription to redraw. The model is rebuilt only when FreighterStage
 * differs from the last stage drawn.
 */
using System.Collections.Generic;
using FishIdle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Math;
using DORLABEX.View;

//reset by ResetMono_ByTool
namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIFreighter_V : ViewScriptBase
    {
        const string TAG = "UIFreighter_V";
        SysBox sysBox;
        FreighterTable table;
        PlayerData playerData;


        #region SerializeField/property refBT_Forward
        [SerializeField] protected UpgradeBtn _refBT_Forward;

        public  UpgradeBtn  refBT_Forward { get { return _refBT_Forward; } } 
        #endregion

        #region SerializeField/property refBT_Grade
        [SerializeField]
        protected UpgradeBtn _refBT_Grade;

        public UpgradeBtn refBT_Grade
        {
            get { return _refBT_Grade; }
        }

        #endregion

        #region SerializeField/property refBT_Max
        [SerializeField]
        protected Button _refBT_Max;

        public Button refBT_Max
        {
            get { return _refBT_Max; }
        }

        #endregion

        #region SerializeField/property refF_Name
        [SerializeField]
        protected I2Label _refF_Name;

        public I2Label refF_Name
        {
            get { return _refF_Name; }
        }

        #endregion

        #region SerializeField/property refFill
        [SerializeField]
        protected Image _refFill;

        public Image refFill
        {
            get { return _refFill; }
        }

        #endregion

        #region SerializeField/property refFreighterPoint
        [SerializeField]
        protected RectTransform _refFreighterPoint;

        public RectTransform refFreighterPoint
        {
            get { return _refFreighterPoint; }
        }

        #endregion

        #region SerializeField/property refInfo
        [SerializeField]
        protected I2FormatText _refInfo;

        public I2FormatText refInfo
        {
            get { return _refInfo; }
        }

        #endregion

        #region SerializeField/property refNum
        [SerializeField]
        protected TextMeshProUGUI _refNum;

        public TextMeshProUGUI refNum
        {
            get { return _refNum; }
        }

        #endregion
        /// <summary>
        /// Holds the last FreighterStage drawn. Starting at -1 makes the first RefreshUI build the
        /// model, unless the stage itself is -1.
        /// </summary>
        int stage = -1;

        public UILayOutFixTool layOutFixTool;
        public override void ViewDidLoad()
        {
            //引用初始化
            sysBox  = DORLABEX.Util.MBSingleton<DataManager>.Instance._sysBox;
            table   = sysBox.totalCsvTablesSo.GetTable<FreighterTable>();
            playerData = sysBox.playerData;

            layOutFixTool = gameObject.GetOrAddComponent<UILayOutFixTool>();
        }

        public override void ViewWillOpen()
        {
            //UI状态初始化
            RefreshUI();
        }

        public override void ViewDidOpen()
        {
            base.ViewDidOpen();
            //事件监听
            _refBT_Grade.UIBtn.onClick.Add(OnUpgradeClick);
            _refBT_Forward.UIBtn.onClick.Add(OnAdvanceClick);

            // Subscribes RefreshUI so the panel redraws whenever the freighter level changes.
            // ViewWillClose removes it, so a closed view does not redraw.
            playerData.FreighterLevel.OnValueChangedTrigger.Add(RefreshUI);
        }

        public override void ViewWillClose()
        {
            //事件取消监听
            _refBT_Grade.UIBtn.onClick.Remove(OnUpgradeClick);
            _refBT_Forward.UIBtn.onClick.Remove(OnAdvanceClick);

            playerData.FreighterLevel.OnValueChangedTrigger.Remove(RefreshUI);
        }

        void RefreshUI()
        {
            float barV = table.GetBarValue();
            HugeNum curWareHouse = table.GetCurWareHouse();
            HugeNum nextWareHouse = table.GetNextWareHouse();
            // Unity clamps Image.fillAmount to the range 0 to 1, so a bar value outside that range
            // fills the bar fully or leaves it empty.
            refFill.fillAmount = barV;

            HugeNum cost = table.GetCurCost();
            // Both buttons receive the same cost; the state checks below leave at most one of them
            // visible.
            refBT_Grade.SetStateUpgrade(cost);
            refBT_Forward.SetStateAdvance(cost);


            refF_Name.SetKey(table.GetCurInfo().name_key);
            refNum.text = $"Lv{playerData.FreighterLevel.value}";
            // IsFullStageLevel is checked before IsFullLevel, so it wins when both are true. That
            // case shows only the current capacity and the max button. A full level alone shows
            // current and next capacity with the advance button. Otherwise the upgrade button is
            // shown.
            if (table.IsFullStageLevel())
            {
                refInfo.TextFormate(BrivaRioController.CurVlaue(curWareHouse));
                refBT_Grade.gameObject.SetActive(false);
                refBT_Forward.gameObject.SetActive(false);
                refBT_Max.gameObject.SetActive(true);
            }
            else if (table.IsFullLevel())
            {
                refInfo.TextFormate(BrivaRioController.UpgradeValue(curWareHouse, nextWareHouse));
                refBT_Grade.gameObject.SetActive(false);
                refBT_Forward.gameObject.SetActive(true);
                refBT_Max.gameObject.SetActive(false);
            }
            else
            {
                refInfo.TextFormate(BrivaRioController.UpgradeValue(curWareHouse, nextWareHouse));
                refBT_Grade.gameObject.SetActive(true);
                refBT_Forward.gameObject.SetActive(false);
                refBT_Max.gameObject.SetActive(false);
            }

            // The model is replaced only when the stage changes, so a level-only change keeps the
            // existing copy. A null model leaves the anchor empty after clearing.
            if (stage != playerData.FreighterStage.value)
            {
                stage = playerData.FreighterStage.value;
                ExtentionFun.ClearAllChild(refFreighterPoint);
                var go = table.GetCurModel_UI();
                if (null != go)
                {
                    // The copy is instantiated with worldPositionStays false, then ResetTrans is
                    // applied to its transform.
                    var temp = Instantiate(go, refFreighterPoint, false).transform;
                    ExtentionFun.ResetTrans(temp);
                }
            }

     

            // The layout refresh runs after every text, button and model has been set.
            layOutFixTool.RefreshLayout();
        }

        private void OnUpgradeClick()
        {
            // Only executes the command. The panel redraws through the FreighterLevel
            // subscription.
            new CMD_Freighter_UpGrade().Execute();
        }

        private void OnAdvanceClick()
        {
            new CMD_Freighter_ForwanAdvance().Execute();
        }
    }
}
