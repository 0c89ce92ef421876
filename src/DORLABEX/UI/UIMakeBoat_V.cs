/*
 * Builds the view for a boat-upgrade panel. It holds Inspector-assigned references to the close
 * and upgrade buttons, number and label texts, the boat icon and a level progress image, each
 * exposed through a read-only property. On open, Init calls RefreshUI and then the two buttons'
 * click events are wired to OnCloseBtnClick and OnUpgradeBtnClick. ViewDidClose unwires the same
 * handlers. The class also keeps state texts for the upgrade, advance and max-level cases, a
 * public string dictionary, a flag and a FreighterConf reference.
 */
using DORLABEX.View;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// UIMakeBoat的视图层
    /// </summary>
    [DisallowMultipleComponent]
    public class UIMakeBoat_V : ViewScriptBase
    {
        #region UI组件
        /// <summary>
        /// Each reference uses the same pair: a protected serialized field filled in the Inspector
        /// on the prefab, and a public get-only property that lets other code read it but not
        /// replace it. A reference left unassigned stays null and fails as soon as it is used.
        /// </summary>
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        [SerializeField]
        protected UIButtonProxy _refBT_Grade = null;
        public UIButtonProxy refBT_Grade { get { return _refBT_Grade; } }
        [SerializeField]
        protected TextMeshProUGUI _refCurrNum = null;
        public TextMeshProUGUI refCurrNum { get { return _refCurrNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refGreadAfterNum = null;
        public TextMeshProUGUI refGreadAfterNum { get { return _refGreadAfterNum; } }
        [SerializeField]
        protected Image _refImg_BoatIcon = null;
        public Image refImg_BoatIcon { get { return _refImg_BoatIcon; } }
        [SerializeField]
        protected Image _refImg_BoatLevelProgress = null;
        public Image refImg_BoatLevelProgress { get { return _refImg_BoatLevelProgress; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_ATKCurrentNum = null;
        public TextMeshProUGUI refTxt_ATKCurrentNum { get { return _refTxt_ATKCurrentNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_ATKNextNum = null;
        public TextMeshProUGUI refTxt_ATKNextNum { get { return _refTxt_ATKNextNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_BoatLevel = null;
        public TextMeshProUGUI refTxt_BoatLevel { get { return _refTxt_BoatLevel; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_CostNum = null;
        public TextMeshProUGUI refTxt_CostNum { get { return _refTxt_CostNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_FishingCurrentRange = null;
        public TextMeshProUGUI refTxt_FishingCurrentRange { get { return _refTxt_FishingCurrentRange; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_FishingNextRange = null;
        public TextMeshProUGUI refTxt_FishingNextRange { get { return _refTxt_FishingNextRange; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_Upgrade = null;
        public TextMeshProUGUI refTxt_Upgrade { get { return _refTxt_Upgrade; } }
        #endregion
        #region 字段

        private const string TAG = "UIMakeBoat_V";

        private const string UPGRADE = "升级";
        private const string ADVANCED = "进阶";
        private const string MAXLEVEL = "Max";

        public Dictionary<string, string> strstrDic = new Dictionary<string, string>();

        //判断船是否有进阶
        bool IsChangeBoat;

        //船的配置对象
        FishIdle.FreighterConf _config;
        #endregion

        #region 方法

        //View控制器开启时回调
        public override void ViewDidOpen()
        {
            // The base open logic runs first. Init then refreshes the display, and only after that
            // are the click handlers attached, so any click arrives on an already refreshed panel.
            base.ViewDidOpen();
            Init();
            // Delegates made from the same instance method compare equal, so the RemoveListener
            // calls in ViewDidClose remove exactly these listeners. Without that pairing, every
            // reopen would add another listener and one click would run the handler several times.
            refBT_Close.button.onClick.AddListener(OnCloseBtnClick);
            refBT_Grade.button.onClick.AddListener(OnUpgradeBtnClick);
        }
        //View控制器关闭时回调
        public override void ViewDidClose()
        {
            // The listeners are removed after the base close logic and are not attached again
            // until the next ViewDidOpen.
            base.ViewDidClose();
            refBT_Close.button.onClick.RemoveListener(OnCloseBtnClick);
            refBT_Grade.button.onClick.RemoveListener(OnUpgradeBtnClick);
        }

        //初始化
        void Init()
        {
            RefreshUI();
        }
        /// <summary>
        /// 刷新船的状态
        /// </summary>
        void RefreshUI()
        {

        }

        //关闭当前页面
        void OnCloseBtnClick()
        {

        }
        //升级船
        void OnUpgradeBtnClick()
        {

        }
        #endregion
    }
}
