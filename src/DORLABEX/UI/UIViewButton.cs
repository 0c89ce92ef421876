/*
 * Turns a button click into a request to open, close or toggle a named view through the scene's UI
 * director. Start registers OnButtonClick on the UIButtonProxy's onClick, and OnButtonClick uses
 * buttonMode to call one of the three public methods. Each of those checks viewName, finds the
 * director from this GameObject, and packs the GameObject into a DynamicObject under the key
 * "*gameObject*" before forwarding the request. A missing name or director is logged as an error,
 * and no view is touched.
 */
using System.Diagnostics.CodeAnalysis;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Util;
using DORLABEX.View;
using UnityEngine;

namespace DORLABEX.UI
{
    /// <summary>
    /// Start reads UIButtonProxy from this same GameObject, so the attribute makes Unity add one
    /// whenever this component is added.
    /// </summary>
    [RequireComponent(typeof(UIButtonProxy))]
    public class UIViewButton:MonoBehaviour
    {
        private const string TAG = "UIViewButton";

        #region Enums

        /// <summary>
        /// Chooses which public method a click calls: Open calls OpenView, Close calls CloseView,
        /// and Toggle calls ToggleView.
        /// </summary>
        public enum ButtonMode
        {
            [Aka("打开")]
            Open,

            [Aka("关闭")]
            Close,

            [Aka("打开<->关闭")]
            Toggle
        }
        #endregion

        #region Inspector Properties

        [Aka("View名称", "#00ff00")]
        public string viewName;

        [Aka("控制模式", "#00ff00")]
        public ButtonMode buttonMode = ButtonMode.Open;

        #endregion

        public void ToggleView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                var uiDirector = SceneScriptBase.GetUIDirector(gameObject);
                if (null != uiDirector)
                {
                    var viewArgs = new DynamicObject();
                    viewArgs.Set("*gameObject*", gameObject);

                    // The same args object is passed in both argument positions, and the last flag
                    // is true, while OpenView and CloseView pass false.
                    uiDirector.ToggleView(viewName, viewArgs, viewArgs, true);
                }
                else
                {
                    TLog.Error(TAG, "UIDirector not found !");
                }
            }
            else
            {
                TLog.Error(TAG, "Invalid viewName !");
            }
        }

        public void OpenView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                var uiDirector = SceneScriptBase.GetUIDirector(gameObject);
                if (null != uiDirector)
                {
                    var viewArgs = new DynamicObject();
                    viewArgs.Set("*gameObject*", gameObject);

                    uiDirector.OpenView(viewName, viewArgs, false);
                }
                else
                {
                    TLog.Error(TAG, "UIDirector not found !");
                }
            }
            else
            {
                TLog.Error(TAG, "Invalid viewName !");
            }
        }

        public void CloseView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                var uiDirector = SceneScriptBase.GetUIDirector(gameObject);
                if (null != uiDirector)
                {
                    var viewArgs = new DynamicObject();
                    viewArgs.Set("*gameObject*", gameObject);

                    uiDirector.CloseView(viewName, viewArgs, false);
                }
                else
                {
                    TLog.Error(TAG, "UIDirector not found !");
                }
            }
            else
            {
                TLog.Error(TAG, "Invalid viewName !");
            }
        }

        #region Events

        private void OnButtonClick()
        {
            switch (buttonMode)
            {
                case ButtonMode.Toggle:
                {
                    ToggleView();
                    break;
                }

                case ButtonMode.Open:
                {
                    OpenView();
                    break;
                }

                case ButtonMode.Close:
                {
                    CloseView();
                    break;
                }
            }
        }

        private void Start()
        {
            var btn = GetComponent<UIButtonProxy>();
            if (null != btn)
            {
                // The handler is registered only here, so a missing proxy leaves the button inert,
                // and the logged error names the object's full hierarchy path.
                btn.onClick.Add(OnButtonClick, 1000, false);
            }
            else
            {
                TLog.Error(TAG, "null UIButtonProxy: " + gameObject.FullPath());
            }
        }

        #endregion

    }
}
