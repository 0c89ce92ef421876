using System.Collections.Generic;
using DORLABEX.Logging;
using DORLABEX.Util;
using DORLABEX.View;
using UnityEngine;

namespace DORLABEX.UI
{
    /// <summary>
    /// Opens and closes the views (panels) by their class name. A view is created on its first
    /// open from the prefab Resources/DLGUI/&lt;name&gt;, under viewMasterCanvas, named after the
    /// class, and kept (hidden) after it closes.
    /// </summary>
    public class UIDirector : MonoBehaviour
    {
        private const string TAG = "UIDirector";
        private const string VIEW_PATH = "DLGUI/";

        public Canvas viewMasterCanvas;

        private readonly Dictionary<string, ViewScriptBase> _views = new Dictionary<string, ViewScriptBase>();

        /// <summary>
        /// Views placed in the scene under the director are taken over by their class name: each is
        /// loaded, and the active ones are opened.
        /// </summary>
        private void Start()
        {
            foreach (var view in GetComponentsInChildren<ViewScriptBase>(true))
            {
                string viewName = view.GetType().Name;
                if (_views.ContainsKey(viewName))
                {
                    continue;
                }
                view.director = this;
                _views[viewName] = view;
                view.ViewDidLoad();
                if (view.gameObject.activeSelf)
                {
                    view.isOpen = true;
                    view.ViewWillOpen();
                    view.ViewDidOpen();
                    ViewScriptBase.onViewOpened.Emit(view);
                }
            }
        }

        /// <summary>
        /// Unloading with its scene, the director closes the views still open, so they stop listening
        /// to the game's events (views add their listeners on open and remove them on close).
        /// </summary>
        private void OnDestroy()
        {
            foreach (var view in _views.Values)
            {
                if (!ReferenceEquals(view, null) && view.isOpen)
                {
                    view.isOpen = false;
                    view.ViewWillClose();
                    view.ViewDidClose();
                }
            }
        }

        /// <summary>
        /// Does nothing when the view is already open. args reaches the view as _argOpen when it
        /// is a DynamicObject.
        /// </summary>
        public void OpenView(string viewName, object args, bool ignoreAnimation)
        {
            ViewScriptBase view = GetView(viewName);
            if (view == null || view.isOpen)
            {
                return;
            }
            view.isOpen = true;
            view._argOpen = args as DynamicObject;
            view.gameObject.SetActive(true);
            view.ViewWillOpen();
            view.ViewDidOpen();
            ViewScriptBase.onViewOpened.Emit(view);
        }

        /// <summary>
        /// Does nothing when the view is not open. The view is hidden before ViewDidClose, so a
        /// handler of onViewClosed may open it again.
        /// </summary>
        public void CloseView(string viewName, object args, bool ignoreAnimation)
        {
            ViewScriptBase view;
            if (!_views.TryGetValue(viewName, out view) || view == null || !view.isOpen)
            {
                return;
            }
            view.isOpen = false;
            view.ViewWillClose();
            view.gameObject.SetActive(false);
            view.ViewDidClose();
            ViewScriptBase.onViewClosed.Emit(view);
        }

        public void ToggleView(string viewName, object argsOpen, object argsClose, bool ignoreAnimation)
        {
            ViewScriptBase view;
            if (_views.TryGetValue(viewName, out view) && view != null && view.isOpen)
            {
                CloseView(viewName, argsClose, ignoreAnimation);
            }
            else
            {
                OpenView(viewName, argsOpen, ignoreAnimation);
            }
        }

        private ViewScriptBase GetView(string viewName)
        {
            ViewScriptBase view;
            if (_views.TryGetValue(viewName, out view) && view != null)
            {
                return view;
            }
            GameObject prefab = Resources.Load<GameObject>(VIEW_PATH + viewName);
            if (prefab == null)
            {
                TLog.Error(TAG, "View prefab not found: " + VIEW_PATH + viewName);
                return null;
            }
            GameObject go = Instantiate(prefab, viewMasterCanvas.transform);
            go.name = viewName;
            view = go.GetComponent<ViewScriptBase>();
            if (view == null)
            {
                TLog.Error(TAG, "No ViewScriptBase on view: " + viewName);
                Destroy(go);
                return null;
            }
            view.director = this;
            _views[viewName] = view;
            view.ViewDidLoad();
            return view;
        }
    }
}
