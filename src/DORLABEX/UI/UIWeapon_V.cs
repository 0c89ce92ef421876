/*
 * Declares the view component for a weapon upgrade panel, with only Inspector-assigned references
 * exposed through get-only properties. It holds close, forward and max button proxies, an upgrade
 * button, a level progress image, attack value texts, a weapon level text and a RectTransform. It
 * defines no lifecycle callbacks or listeners, so other code has to read these references and
 * drive them.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// UIWeapon的视图层
    /// </summary>
    [DisallowMultipleComponent]
    public class UIWeapon_V : ViewScriptBase
    {
        #region UI组件
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        [SerializeField]
        protected UIButtonProxy _refBT_Forward = null;
        public UIButtonProxy refBT_Forward { get { return _refBT_Forward; } }
        /// <summary>
        /// This upgrade control is a FishIdle.UpgradeBtn, not a UIButtonProxy like the other
        /// buttons, so code using it works through that type's own members.
        /// </summary>
        [SerializeField]
        protected FishIdle.UpgradeBtn _refBT_Grade = null;
        public FishIdle.UpgradeBtn refBT_Grade { get { return _refBT_Grade; } }
        [SerializeField]
        protected UIButtonProxy _refBT_max = null;
        public UIButtonProxy refBT_max { get { return _refBT_max; } }
        [SerializeField]
        protected Image _refImg_BoatLevelProgress = null;
        public Image refImg_BoatLevelProgress { get { return _refImg_BoatLevelProgress; } }
        /// <summary>
        /// The current attack text is an I2FormatText, so it is filled through its format call,
        /// while the next-level value is a plain TextMeshPro text.
        /// </summary>
        [SerializeField]
        protected FishIdle.I2FormatText _refTxt_ATKCurrentNum = null;
        public FishIdle.I2FormatText refTxt_ATKCurrentNum { get { return _refTxt_ATKCurrentNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_ATKNextNum = null;
        public TextMeshProUGUI refTxt_ATKNextNum { get { return _refTxt_ATKNextNum; } }
        [SerializeField]
        protected TextMeshProUGUI _refTxt_weaponLv = null;
        public TextMeshProUGUI refTxt_weaponLv { get { return _refTxt_weaponLv; } }
        [SerializeField]
        protected RectTransform _refWeapon_Shovel_ = null;
        public RectTransform refWeapon_Shovel_ { get { return _refWeapon_Shovel_; } }
        #endregion
    }
}
