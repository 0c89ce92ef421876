/*
 * Shows or hides this GameObject depending on whether the ad buff for cdType has time left. It
 * checks once in Start and again whenever the AdDoubleBuff event fires for the same buff type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class ADBuffActive : MonoBehaviour
    {
        public CDTimerType cdType;
        public bool active;

        private void Awake()
        {
            GlobalEvent.AdDoubleBuff.Add(OnADValueChange);
        }

        private void OnDestroy()
        {
            GlobalEvent.AdDoubleBuff.Remove(OnADValueChange);
        }

        private void OnADValueChange(CDTimerType arg1, float arg2)
        {
            if (cdType == arg1) ReFreshActive();
        }

        private void Start()
        {
            ReFreshActive();
        }

        private void ReFreshActive()
        {
            var v = DataManager.Instance._sysBox.adBuffManager.GetBuff(cdType);
            // active chooses which way the check goes: true shows the object while the buff runs
            // (v > 0), false shows it only once the buff has run out. For example, active=false
            // and v=0 gives b=true.
            var b = active == v > 0f;
            gameObject.SetActive(b);
        }
    }
}
