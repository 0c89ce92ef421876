/*
 * Scales the boat weapon from its current table entry and the weapon size buff. It tweens up or
 * down and emits WeaponSizeChanged when a tween ends. Skin changes, FR_RANGE buff events and
 * weapon ID changes all lead to HandleSize, which reads the range ratio and the buff ratio and
 * then calls RefreshSize. Every size is relative to the local scale captured in Awake, so the
 * object's starting scale is the base for all later sizes.
 */
using DG.Tweening;
using FishIdle.Excel;
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// Holds the two ratios last applied. Each is added to 1 before the two are multiplied.
    /// </summary>
    [System.Serializable]
    public class WeaponScleData
    {
        public float orginRatio;
        public float buffRatio;
    }

    public class BoatWeaponSizeCtr : SysBase
    {
        BoatWeaponTable _boatWeaponTable;
        public WeaponScleData weaponScleData;
        public BoatWeaponSizeConf conf;
        float orginScle;
        Vector3 orginScleV3;

        protected override void Awake()
        {
            base.Awake();
            _boatWeaponTable = totalCsvTablesSo.GetTable<BoatWeaponTable>();
            conf = DataManager.Instance.debugConf.boatWeaponSizeConf;
            orginScle = transform.localScale.x;
            orginScleV3 = transform.localScale;
        }


        private void Start()
        {
            playerData.SkinStates.OnValueChanged.Add(HandleSize, 1200);
            GlobalEvent.AdDoubleBuff.Add(HandleSize, 1000);
            playerData.BoatWeaponID.OnValueChangedTrigger.Add(HandleSize);
            // The direct call sizes the weapon before any event has fired.
            HandleSize();
            _boatWeaponTable.GetCurInfo();
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.SkinStates.OnValueChanged.Remove(HandleSize);
            GlobalEvent.AdDoubleBuff.Remove(HandleSize);
            playerData.BoatWeaponID.OnValueChangedTrigger.Remove(HandleSize);
        }
        private void HandleSize(int id, SkinState state)
        {
            HandleSize();
        }
        private void HandleSize(CDTimerType arg1, float arg2)
        {
            if (CDTimerType.FR_RANGE == arg1)
            {
                HandleSize();
            }
        }

        void HandleSize()
        {
            var boatWeaponInfo = _boatWeaponTable.GetCurInfo();
            weaponScleData.orginRatio = boatWeaponInfo.Range;
            weaponScleData.buffRatio = mgrBuff.GetWeaponSizeRatio();
            RefreshSize();
        }
        void RefreshSize()
        {
            // Example: base scale 1, range 0.2 and buff 0.5 give 1.2 × 1.5 × 1 = 1.8. The target
            // vector scales orginScleV3 by result divided by its x, which keeps the original
            // proportions.
            float result = (1f + weaponScleData.orginRatio) * (1f + weaponScleData.buffRatio) * orginScle;
            float curScle = transform.localScale.x;
            // When the sizes are equal, no tween starts and no event is emitted.
            if (result > curScle)
            {
                // For each direction the config picks either an AnimationCurve or a preset Ease,
                // and growing and shrinking have separate durations.
                if (conf.useBiggerCustomCurve)
                {
                    transform.DOScale(result / orginScleV3.x * orginScleV3, conf.biggerDur).SetEase(conf.biggerCurve).OnComplete(() =>
                    {
                        GlobalEvent.WeaponSizeChanged.Emit();
                    });
                }
                else
                {
                    transform.DOScale(result / orginScleV3.x * orginScleV3, conf.biggerDur).SetEase(conf.biggerEase).OnComplete(() =>
                    {
                        GlobalEvent.WeaponSizeChanged.Emit();
                    });
                }

            }
            else if (result < curScle)
            {
                if (conf.useSmallerCustomCurve)
                {
                    transform.DOScale(result / orginScleV3.x * orginScleV3, conf.smallerDur).SetEase(conf.smallerCurve).OnComplete(() =>
                    {
                        GlobalEvent.WeaponSizeChanged.Emit();
                    });
                }
                else
                {
                    transform.DOScale(result / orginScleV3.x * orginScleV3, conf.smallerDur).SetEase(conf.smallerEase).OnComplete(() =>
                    {
                        GlobalEvent.WeaponSizeChanged.Emit();
                    });
                }

            }

        }
    }
}
