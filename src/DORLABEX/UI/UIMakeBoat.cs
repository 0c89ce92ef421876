/*
 * Boat upgrade panel that exposes its serialized widgets, refreshes its display when opened and
 * attaches close and upgrade click handlers. It removes those handlers again when closed. The
 * string constants hold the upgrade button's label texts for normal upgrade, advancement and
 * maximum level.
 */
using DORLABEX;
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FishIdle;
#pragma warning disable CS0108
#pragma warning disable CS0109

namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public class UIMakeBoat : ViewScriptBase
    {
        /// <summary>
        /// Serialized scene references, each exposed read-only through the matching public ref
        /// property below.
        /// </summary>
        [SerializeField] protected UIButtonProxy _refBT_Close;
        [SerializeField] protected UIButtonProxy _refBT_Grade;
        [SerializeField] protected Image _refImg_BoatIcon;
        [SerializeField] protected Image _refImg_BoatLevelProgress;
        [SerializeField] protected TextMeshProUGUI _refTxt_ATKCurrentNum;
        [SerializeField] protected TextMeshProUGUI _refTxt_ATKNextNum;
        [SerializeField] protected TextMeshProUGUI _refTxt_BoatLevel;
        [SerializeField] protected TextMeshProUGUI _refTxt_CostNum;
        [SerializeField] protected TextMeshProUGUI _refTxt_FishingCurrentRange;
        [SerializeField] protected TextMeshProUGUI _refTxt_FishingNextRange;
        [SerializeField] protected TextMeshProUGUI _refTxt_RodCurrentCount;
        [SerializeField] protected TextMeshProUGUI _refTxt_RodNextCount;
        [SerializeField] protected TextMeshProUGUI _refTxt_Upgrade;

        public UIButtonProxy refBT_Close => _refBT_Close;

        public UIButtonProxy refBT_Grade => _refBT_Grade;

        public Image refImg_BoatIcon => _refImg_BoatIcon;

        public Image refImg_BoatLevelProgress => _refImg_BoatLevelProgress;

        public TextMeshProUGUI refTxt_ATKCurrentNum => _refTxt_ATKCurrentNum;

        public TextMeshProUGUI refTxt_ATKNextNum => _refTxt_ATKNextNum;

        public TextMeshProUGUI refTxt_BoatLevel => _refTxt_BoatLevel;

        public TextMeshProUGUI refTxt_CostNum => _refTxt_CostNum;

        public TextMeshProUGUI refTxt_FishingCurrentRange => _refTxt_FishingCurrentRange;

        public TextMeshProUGUI refTxt_FishingNextRange => _refTxt_FishingNextRange;

        public TextMeshProUGUI refTxt_RodCurrentCount => _refTxt_RodCurrentCount;

        public TextMeshProUGUI refTxt_RodNextCount => _refTxt_RodNextCount;

        public TextMeshProUGUI refTxt_Upgrade => _refTxt_Upgrade;

        private FreighterConf _config;

        #region 常量
        /// <summary> 升级按钮文本 </summary>
        private const string UPGRADE = "升级";
        /// <summary> 进阶按钮文本 </summary>
        private const string ADVANCED = "进阶";
        /// <summary> 等级到达上限 </summary>
        private const string MAXLEVEL = "Max";
        #endregion

        /// <summary> 标记是否换船 </summary>
        private bool IsChangeBoat = false;

        public override void ViewDidOpen()
        {
            // Base open logic runs first, then Init refreshes the display before the click
            // listeners are attached.
            base.ViewDidOpen();
            Init();
            
            refBT_Close.button.onClick.AddListener(OnCloseBtnClick);
            refBT_Grade.button.onClick.AddListener(OnUpgradeBtnClick);
        }

        public override void ViewDidClose()
        {
            // Base close logic runs before the listeners are detached.
            base.ViewDidClose();
            
            // Removes the same listeners ViewDidOpen adds; without this, each reopen would add
            // another copy and a click would run the handler several times.
            refBT_Close.button.onClick.RemoveListener(OnCloseBtnClick);
            refBT_Grade.button.onClick.RemoveListener(OnUpgradeBtnClick);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Init currently consists only of the display refresh, so opening and refreshing
            // follow the same path.
            RefreshUI();
        }

        private void RefreshUI()
        {
        }
        
        /// <summary>
        /// 关闭按钮被点击
        /// </summary>
        private void OnCloseBtnClick()
        {
        }

        /// <summary>
        /// 升级按钮被点击
        /// </summary>
        private void OnUpgradeBtnClick()
        {
        }
    }
}
