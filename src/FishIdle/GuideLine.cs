/*
 * Draws a flat sprite line between two transforms passed in through the guide manager's GD_Line
 * callback. A pair of non-null transforms turns drawing on, and after that each Update recentres,
 * turns and stretches the sprite; a null in either argument hides it again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class GuideLine : SysBase
    {
        public SpriteRenderer spriteRenderer;

        public Transform Begin;
        public Transform End;

        public bool draw = false;
        /// <summary>
        /// Looks for the SpriteRenderer on this object first, then in its children. The sprite
        /// starts hidden until SetLine receives two transforms.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (null == spriteRenderer)
            {
                spriteRenderer = this.GetComponent<SpriteRenderer>();
            }

            if (null == spriteRenderer)
            {
                spriteRenderer = this.GetComponentInChildren<SpriteRenderer>();
            }

            spriteRenderer.enabled = false;
            draw = false;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            guideManager.GD_Line.Add(SetLine);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            guideManager.GD_Line.Remove(SetLine);
        }

        void SetLine(Transform arg1, Transform arg2)
        {
            if (null == arg1 || null == arg2)
            {
                draw = false;
                spriteRenderer.enabled=false;
            }
            else
            {
                draw = true;
                Begin = arg1;
                End = arg2;
                spriteRenderer.enabled=true;
            }
        }

        void Update()
        {
             if(draw) Applay();
        }

        public void Applay()
        {
            Vector3 end = End.position;
            Vector3 start = Begin.position;
            // Both ends are moved to this object's height so the line stays level. For example,
            // ends at (0,2,0) and (4,5,0) with this object at height 1 give a midpoint of (2,1,0)
            // and a sprite width of 4.
            start.y = end.y = transform.position.y;

            transform.position = (end + start) * 0.5f;
            transform.LookAt(end, Vector3.up);
            Vector2 size = spriteRenderer.size;
            size.x = (end - start).magnitude;
            spriteRenderer.size = size;
        }
        
    }
}
