/*
 * Declares a popup view component. It holds close and upgrade button proxies assigned in the
 * Inspector and exposed through get-only properties, and it overrides all four ViewScriptBase open
 * and close lifecycle callbacks.
 */
using DORLABEX.View;
using UnityEngine;

namespace DORLABEX.UI
{
    /// <summary>
    /// 弹窗处理器
    /// </summary>
    [DisallowMultipleComponent]
    public class UIPopupProcess : ViewScriptBase
    {
        #region UI组件
        /// <summary>
        /// A reference left unassigned in the Inspector stays null, so code reading refBT_Close
        /// must expect that.
        /// </summary>
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        [SerializeField]
        protected UIButtonProxy _refBT_Grade = null;
        public UIButtonProxy refBT_Grade { get { return _refBT_Grade; } }
        #endregion

        #region 字段
        private const string TAG = "UIPopupProcess";
        #endregion

        #region 方法
        //打开UI之前
        public override void ViewWillOpen()
        {

        }
        //打开UI
        public override void ViewDidOpen()
        {

        }
        //关闭UI之前
        public override void ViewWillClose()
        {

        }
        //关闭UI
        public override void ViewDidClose()
        {

        }
        #endregion
    }
}
