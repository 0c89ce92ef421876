using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.Util;
using UnityEngine;

namespace DORLABEX.View
{
    /// <summary>
    /// A panel opened and closed by a UIDirector. The director calls ViewDidLoad once after
    /// creating it, ViewWillOpen and ViewDidOpen on each open (with _argOpen set to the open
    /// arguments), and ViewWillClose and ViewDidClose on each close.
    /// </summary>
    public class ViewScriptBase : MonoBehaviour
    {
        public static LazySignal<ViewScriptBase> onViewOpened;
        public static LazySignal<ViewScriptBase> onViewClosed;

        /// <summary>
        /// When set, a tap on the view's UIOverlay closes it.
        /// </summary>
        public bool closeOnClickOverlay;

        protected internal DynamicObject _argOpen;
        internal UIDirector director;
        internal bool isOpen;

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillOpen()
        {
        }

        public virtual void ViewDidOpen()
        {
        }

        public virtual void ViewWillClose()
        {
        }

        public virtual void ViewDidClose()
        {
        }

        /// <summary>
        /// Closes this view through the director that opened it.
        /// </summary>
        public void Close(object args = null, bool ignoreAnimation = false)
        {
            if (director != null)
            {
                director.CloseView(GetType().Name, args, ignoreAnimation);
            }
        }
    }
}
