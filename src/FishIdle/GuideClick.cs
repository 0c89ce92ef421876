/*
 * Shows or hides this object to match the guide manager's GuideClick flag, applying it once in
 * Start and again each time that value changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class GuideClick : SysBase
    {
        protected override void AddEvent()
        {
            base.AddEvent();
            guideManager.GuideClick.OnValueChangedTrigger.Add(Refresh);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            guideManager.GuideClick.OnValueChangedTrigger.Remove(Refresh);
        }

        void Start()
        {
            Refresh();
        }

        void Refresh()
        {
            this.gameObject.SetActive(guideManager.GuideClick.value);
        }
    }
}
