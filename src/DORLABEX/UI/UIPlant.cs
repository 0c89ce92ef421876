/*
 * Declares the view component for a planting screen. It has close and upgrade button proxies
 * assigned in the Inspector and read through get-only properties, and it overrides all four
 * ViewScriptBase open and close lifecycle callbacks.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// 种植机界面
    /// </summary>
    [DisallowMultipleComponent]
    public class UIPlant : ViewScriptBase
    {
        #region UI组件
        /// <summary>
        /// The Inspector fills this field on the prefab. The matching property gives read access
        /// without allowing reassignment.
        /// </summary>
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        [SerializeField]
        protected UIButtonProxy _refBT_Grade = null;
        public UIButtonProxy refBT_Grade { get { return _refBT_Grade; } }
        #endregion
        #region 字段
        private const string TAG = "UIPlant";
        #endregion
        #region 方法

        //打开视图之前
        public override void ViewWillOpen()
        {

        }
        //打开视图
        public override void ViewDidOpen()
        {

        }
        //关闭之前
        public override void ViewWillClose()
        {

        }
        //关闭视图
        public override void ViewDidClose()
        {

        }
        #endregion
    }
}
