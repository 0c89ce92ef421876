/*
 * Forwards every enter and stay hit on its own TriggerEventBase to GlobalEvent.SecondaryWeapon,
 * where WeaponCtr.WeaponTrigger handles it like a hit from the main weapon. Awake fetches the
 * trigger from the same GameObject, so that GameObject must carry one.
 */
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;

namespace FishIdle
{
    public class SecondaryWeapan : SysBase
    {
        public TriggerEventBase EventTrigger;
        protected override void Awake()
        {
            base.Awake();
            EventTrigger = GetComponent<TriggerEventBase>();
        }
        void Start()
        {
            EventTrigger.enterEvent.AddListener(HandleTrigger);
            EventTrigger.stayEvent.AddListener(HandleTrigger);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            EventTrigger.enterEvent.RemoveListener(HandleTrigger);
            EventTrigger.stayEvent.RemoveListener(HandleTrigger);
        }

        public void HandleTrigger(Collider other)
        {
            // Passing this transform makes the knockback direction follow this weapon's facing
            // rather than the main weapon's.
            GlobalEvent.SecondaryWeapon.Emit(transform, other);
        }

        void RefreshWeaponActive()
        {
            var result = brivaRioController.WeaponAble.value;
            EventTrigger.EnableTrigger(result);

            var ds = transform.GetComponentsInChildren<DOTweenVisualManager>();
            if (result)
            {
                ds.ForEach(m => m.DORestart(true));
            }
            else
            {
                ds.ForEach(m => m.DORewind(true));
            }
        }
    }
}
