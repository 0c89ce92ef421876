/*
 * Shows its own GameObject exactly while the guide manager's MaskInput is true, syncing once in
 * Start and again on each change trigger.
 */
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    public class GuideMaskInput : SysBase
    {
        protected override void AddEvent()
        {
            base.AddEvent();
            guideManager.MaskInput.OnValueChangedTrigger.Add( Refresh );
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            guideManager.MaskInput.OnValueChangedTrigger.Remove( Refresh );
        }

        private void Start()
        {
            Refresh();
        }

        private void Refresh()
        {
            gameObject.SetActive( guideManager.MaskInput.value );
        }
    }
}
