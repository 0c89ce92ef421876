/*
 * Shows this GameObject while WeaponAble is true and hides it otherwise. It refreshes on Start and
 * on each change of the flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class WeaponAbleCtr : SysBase
    {
        public bool state = true;

        protected override void AddEvent()
        {
            base.AddEvent();
            brivaRioController.WeaponAble.OnValueChangedTrigger.Add(Refresh);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            brivaRioController.WeaponAble.OnValueChangedTrigger.Remove(Refresh);
        }

        void Start()
        {
            Refresh();
        }

        void Refresh()
        {
            gameObject.SetActive(brivaRioController.WeaponAble.value);
        }
    }
}
