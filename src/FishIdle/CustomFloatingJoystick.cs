/*
 * Floating on-screen joystick. The stick background jumps to wherever the pointer goes down and
 * returns to its rest position on release. Each press and release is broadcast through
 * GlobalEvent.JoystickTouchEvent. isTouchDown tracks whether a pointer is currently held, and
 * GetLen reports how far the stick is pushed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FishIdle
{
    public class CustomFloatingJoystick : Joystick
    {
        public  CinemachineCtr cameraCtr;
        /// <summary>
        /// Rest position of the background. Start captures it before any touch can move it, and
        /// ResetPos returns the background here.
        /// </summary>
        private Vector2        beginPos;
        public bool isTouchDown;
        protected override void Start()
        {
            base.Start();
            isTouchDown = false;
            if( canvas.renderMode == RenderMode.ScreenSpaceCamera )
            {
                // In ScreenSpaceCamera mode, screen points must be converted through the canvas
                // camera, so cam is taken from the canvas.
                cam = canvas.worldCamera;
            }
            beginPos = background.anchoredPosition;
            ResetPos();
            cameraCtr?.OnTouch( false );
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            isTouchDown = true;
            handle.anchoredPosition = Vector2.zero;
            // The handle is recentred first and the background is then placed under the touch
            // point, so the stick starts with no deflection wherever the press lands.
            background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
            GlobalEvent.JoystickTouchEvent.Emit( true );
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            isTouchDown = false;
            ResetPos();
            GlobalEvent.JoystickTouchEvent.Emit( false );
        }

        private void ResetPos()
        {
            input                       = Vector2.zero;
            handle.anchoredPosition     = Vector2.zero;
            background.anchoredPosition = beginPos;
        }

        public float GetLen()
        {
            return Direction.magnitude;
        }
    }
}
