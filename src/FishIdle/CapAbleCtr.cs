/*
 * Shows this GameObject only while the capacity-full flag equals state. It refreshes on Start and
 * on each change of the flag. With state set to false, it is shown only while there is still room.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class CapAbleCtr : SysBase
    {
        public bool state = true;

        protected override void AddEvent()
        {
            base.AddEvent();
            brivaRioController.IsCapacityFull.OnValueChangedTrigger.Add(Refresh);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            brivaRioController.IsCapacityFull.OnValueChangedTrigger.Remove(Refresh);
        }

        void Start()
        {
            Refresh();
        }

        void Refresh()
        {
            gameObject.SetActive(brivaRioController.IsCapacityFull.value == state);
        }
    }
}
