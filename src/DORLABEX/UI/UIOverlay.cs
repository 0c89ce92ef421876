/*
 * Closes the nearest parent view on a pointer press when that view has closeOnClickOverlay set;
 * Start removes the component when it has no such view.
 */
using DORLABEX.View;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DORLABEX.UI
{
    public class UIOverlay : MonoBehaviour, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            var parent = GetComponentInParent<ViewScriptBase>();
            if (null != parent && parent.closeOnClickOverlay)
            {
                parent.Close(null, false);
            }
        }

        private void Start()
        {
            var parent = GetComponentInParent<ViewScriptBase>();

            if (null == parent || !parent.closeOnClickOverlay)
            {
                // Removes only this component, not its GameObject, so the overlay stays but no
                // longer reacts to presses.
                Destroy(this);
            }
        }
    }
}
