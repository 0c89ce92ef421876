/*
 * Spins a gear while something is inside the boat-weapon building's UI trigger and pauses it when
 * that thing leaves. Start looks up the trigger in UITrigger.uiTriggerDic under
 * Building_Type.BoatWeapon and subscribes only if an entry is found. RemoveEvent unsubscribes from
 * that same trigger. The tween is built once, on the first entry, and later entries resume it.
 */
using DG.Tweening;
using FishIdle.Excel;
using UnityEngine;

namespace FishIdle
{
    public class BWModelCtr : SysBase
    {
        public Transform gear;
        UITrigger _trigger;
        private void Start()
        {
            if (UITrigger.uiTriggerDic.TryGetValue(Building_Type.BoatWeapon, out _trigger))
            {
                _trigger.enterEvent.AddListener(HandleEnter);
                _trigger.exitEvent.AddListener(HandleExit);
            }
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            if (null != _trigger)
            {
                _trigger.enterEvent.RemoveListener(HandleEnter);
                _trigger.exitEvent.RemoveListener(HandleExit);
            }
        }

        Tween dt;
        void HandleEnter(Collider other)
        {
            if (gear)
            {
                if (dt == null)
                {
                    // Turns 360 degrees about local X each second, loops forever and uses a linear
                    // ease. FastBeyond360 makes the full turn play instead of being read as no
                    // rotation.
                    dt = gear.DOLocalRotate(new Vector3(360, 0, 0), 1, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

                }
                else
                {
                    dt.Play();
                }
    
            }
        }

        void HandleExit(Collider other)
        {
            if (gear)
            {
                dt?.Pause();
            }
        }
    }
}
