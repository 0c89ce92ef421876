/*
 * Holds the Inspector references for a settings screen: buttons for binding, real-name
 * verification, redeem code and switching account, a close button proxy, and the user ID text.
 * Each is exposed through a get-only property. The class overrides no lifecycle callbacks and
 * attaches no listeners, so nothing here reacts to these buttons.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// 设置界面
    /// </summary>
    [DisallowMultipleComponent]
    public class UISet : ViewScriptBase
    {
        //绑定
        [SerializeField]
        protected Button _refBT_BangDin = null;
        public Button refBT_BangDin { get { return _refBT_BangDin; } }
        //关闭页面
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        /// <summary>
        /// Unlike the neighbouring plain Button fields, the close control is a UIButtonProxy.
        /// </summary>
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        //实名认证
        [SerializeField]
        protected Button _refBT_RealName = null;
        public Button refBT_RealName { get { return _refBT_RealName; } }
        //兑换码兑换
        [SerializeField]
        protected Button _refBT_RedeemCode = null;
        public Button refBT_RedeemCode { get { return _refBT_RedeemCode; } }
        //切换账号
        [SerializeField]
        protected Button _refBT_SwitchAccount = null;
        public Button refBT_SwitchAccount { get { return _refBT_SwitchAccount; } }
        //用户ID
        [SerializeField]
        protected TextMeshProUGUI _refIDNum = null;
        public TextMeshProUGUI refIDNum { get { return _refIDNum; } }
    }
}
