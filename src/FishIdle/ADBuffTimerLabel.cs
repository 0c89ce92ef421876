/*
 * Countdown label for a single ad buff. In Start, and on each AdDoubleBuff event for its cdType,
 * it reads the remaining seconds from adBuffManager and restarts the inherited TimerLable
 * countdown from that value.
 */
using DG.DemiLib.External;
using UnityEngine;

namespace FishIdle
{
    public class ADBuffTimerLabel : TimerLable
    {
        private SysBox _sysBox;
        public CDTimerType cdType;

        protected override void Awake()
        {
            base.Awake();
            GlobalEvent.AdDoubleBuff.Add(OnADValueChange);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GlobalEvent.AdDoubleBuff.Remove(OnADValueChange);
        }

        private void OnADValueChange(CDTimerType arg1, float arg2)
        {
            if (cdType == arg1) ReFreshTimer();
        }

        private void Start()
        {
            ReFreshTimer();
            // The label is first filled from the stored value, then the manager is asked to sync
            // this buff; any later AdDoubleBuff event for cdType refreshes the label again.
            DataManager.Instance._sysBox.adBuffManager.SyncAdBuff(cdType);
        }

        private void ReFreshTimer()
        {
            var v = DataManager.Instance._sysBox.adBuffManager.GetBuff(cdType);
            SetTime(v);
        }
        
    }
}
