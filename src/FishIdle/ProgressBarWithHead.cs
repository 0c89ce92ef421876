/*
 * UI progress bar with a head marker. Setting Value clamps it to 0..1, applies it to the fill
 * image and moves the head along the container's width.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace FishIdle
{
    public class ProgressBarWithHead : MonoBase
    {
        [FormerlySerializedAs("value")]
        public float _value;

        public RectTransform container;

        public RectTransform head;
        
        public Image fillImage;

        public float Value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp01(value);
                _value = value;
                fillImage.fillAmount = value;
                RefreshHead();
            }
        }

        private void RefreshHead()
        {
            float width = container.rect.width;
            var v2 = head.anchoredPosition;
            // The head's x is a fraction of the container width. A width of 200 and a value of
            // 0.25 put it at x = 50, while its y is kept.
            v2.x = width*_value;
            head.anchoredPosition = v2;
        }
    }
}
