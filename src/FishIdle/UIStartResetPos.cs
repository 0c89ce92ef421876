/*
 * On Start, sets the x of this RectTransform's anchored position to 0 and keeps y. The private
 * CopyCurPos can store the current position into resetPos.
 */
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    [RequireComponent(typeof(RectTransform))]
    public class UIStartResetPos : MonoBehaviour
    {
        public Vector2 resetPos;

        [HideInInspector]
        public RectTransform _rect;
        /// <summary>
        /// Casts transform to RectTransform on first use and caches the result in _rect.
        /// </summary>
        private RectTransform Rect
        {
            get
            {
                if ( null == _rect)
                {
                    _rect = transform as RectTransform;
                }

                return _rect;
            }
        }



        /// <summary>
        /// For example, an anchored position of (120, -40) becomes (0, -40). resetPos is not read
        /// here.
        /// </summary>
        private void Start()
        {
            Vector2 p = Rect.anchoredPosition;
            p.x=0;
            
            Rect.anchoredPosition = p;
        }

        /// <summary>
        /// Overwrites resetPos with the current anchored position.
        /// </summary>
        private void CopyCurPos()
        {
            resetPos = Rect.anchoredPosition;
        }
        

    }
}
