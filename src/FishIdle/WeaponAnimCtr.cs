/*
 * Keeps the weapon's child Animator in step with whether the weapon can work and with the attack
 * buff. WeaponMgr adds this component to each weapon it spawns. It refreshes on Start, on
 * WeaponAble changes, on any skin state change and on FR_ATK buff events. Other buff types are
 * ignored.
 */
using System.Collections.Generic;
using DL.Cache;
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.Assertions;

namespace FishIdle
{
    public class WeaponAnimCtr : SysBase
    {
        Animator anim;
        void Start()
        {
            anim = transform.GetComponentInChildren<Animator>(true);
            if (null == anim)
            {
                Destroy(this);
            }
            RefreshAnim();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            brivaRioController.WeaponAble.OnValueChangedTrigger.Add(RefreshAnim);
            playerData.SkinStates.OnValueChanged.Add(HandleSkinState);
            GlobalEvent.AdDoubleBuff.Add(HandleAdDoubleBuff);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            brivaRioController.WeaponAble.OnValueChangedTrigger.Remove(RefreshAnim);
            playerData.SkinStates.OnValueChanged.Remove(HandleSkinState);
            GlobalEvent.AdDoubleBuff.Remove(HandleAdDoubleBuff);
        }
        private void HandleAdDoubleBuff(CDTimerType arg1, float arg2)
        {
            if (arg1 == CDTimerType.FR_ATK)
            {
                RefreshAnim();
            }
        }
        private void HandleSkinState(int arg1, SkinState arg2)
        {
            RefreshAnim();
        }
        void RefreshAnim()
        {
            if (null != anim)
            {
                anim.SetBool("work", brivaRioController.WeaponAble.value);

                var bf = mgrBuff.GetATKBuff();
                // The buff is clamped to 0..1, so animation speed stays between 1 and 2; a buff of
                // 1.5 still gives a speed of 2.
                bf = Mathf.Clamp01(bf);
                anim.SetFloat("speed", 1 + bf);
            }
        }
    }
}
