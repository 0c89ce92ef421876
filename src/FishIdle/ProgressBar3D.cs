/*
 * World-space segmented progress bar. Its segments are the transform's direct children, collected
 * in hierarchy order by Bind. A fill fraction comes either directly or from value, minValue and
 * maxValue. RefreshActive clamps that fraction and activates a matching leading run of segments.
 */
using System.Collections.Generic;
using DORLABEX.Math;
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class ProgressBar3D : MonoBase
    {
        [SerializeField]
        [Range(0,1)]
        private float         floatValue = 0.3f;
        public List<GameObject> barGos;

        public HugeNum value= new HugeNum(0.3f);
        public HugeNum maxValue = HugeNum.one;
        
        public HugeNum minValue = HugeNum.zero;

        protected override void Awake()
        {
            base.Awake();
            Bind();
        }

        public void RefreshBarByHugeNum()
        {
            // The fraction is (value - minValue) / (maxValue - minValue). If it can't be converted
            // to a float, the segments are left unchanged.
            if (((value - minValue) / (maxValue-minValue)).TryGetFloat(out floatValue))
            {
                RefreshActive();
            }
        }
        public void RefreshBarByFloat(float v )
        {
            floatValue = v;
            RefreshActive();
        }

        private void RefreshActive()
        {
            floatValue = Mathf.Clamp01(floatValue);
            var length = barGos.Count;
            int activeCount, count;
            activeCount = count = length;
            // Only exactly 0 shows no segments, and only 1 shows them all. With 10 segments, 0.05
            // gives floor(0.5) = 0.
            if (0 == floatValue) activeCount = 0;
            else if (floatValue < 1)
            {
                activeCount = Mathf.FloorToInt(count * floatValue);
                // The clamp lifts that 0 to 1 and caps 0.99 (floor 9.9 = 9) at 9, so a partial
                // value always shows at least one segment and never all of them.
                activeCount = Mathf.Clamp(activeCount, 1, count - 1);
            }

            // Children at index 0 to activeCount - 1 are turned on, and all the rest are turned
            // off.
            var activeIndex = activeCount - 1;
            for (int i = 0; i < count; i++)
            {
                if (activeIndex >= i)
                {
                    barGos[i].SetActive(true);
                }
                else barGos[i].SetActive(false);
            }
        }
        

        public void Bind()
        {
            int childCount = transform.childCount;
            // Clearing first lets Bind be called again without duplicating entries.
            barGos.Clear();
            for (int i = 0; i < childCount; i++)
            {
                barGos.Add(transform.GetChild( i ).gameObject);
            }

        }
    }
}
