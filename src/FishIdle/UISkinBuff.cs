/*
 * Shows the equipped-skin buff percentages for range, move speed and attack each time the panel is
 * enabled. The attack-speed row's parent is hidden at Start.
 */
using System;
using DORLABEX.Util;

namespace FishIdle
{
    public class UISkinBuff : SysBase
    {
        public I2FormatText buffRange;
        public I2FormatText buffAtkSpeed;
        public I2FormatText buffMovSpeed;
        public I2FormatText buffAtk;

        void Start()
        {
            buffAtkSpeed.transform.parent.gameObject.SetActive(false); 
        }
        
        void OnEnable()
        {
            SetBuff(buffRange, ProPType.Range);
            SetBuff(buffMovSpeed, ProPType.Speed);
            SetBuff(buffAtk, ProPType.Attack);
        }

        void SetBuff(I2FormatText t, ProPType type)
        {
            // The buff is a fraction scaled to a percent and rounded up: 0.152 gives 15.2, which
            // shows as 16.
            int value = UnityEngine.Mathf.CeilToInt(mgrBuff.GetSkinBuff(type) * 100);
            t.TextFormate(value.ToString());
        }
    }
}
