/*
 * Arrow under the player that shows only on land while the joystick is pressed, sliding forward
 * along local Z in step with how far the stick is pushed. Joystick touch events toggle its
 * visibility. Position-switch events decide whether touch events are listened to at all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class PlayerArrow : SysBase
    {
        [Range(1, 10)] public float far = 3;

        protected override void AddEvent()
        {
            GlobalEvent.JoystickTouchEvent.Add(Refresh);
            GlobalEvent.playerSwichPos.Add(HandlePlayerPos);
        }

        protected override void RemoveEvent()
        {
            GlobalEvent.JoystickTouchEvent.Remove(Refresh);
            GlobalEvent.playerSwichPos.Remove(HandlePlayerPos);
        }

        private void HandlePlayerPos(bool arg1, CustomFloatingJoystick arg2)
        {
            RefreshActive();
        }
        
        void Start()
        {
            RefreshActive();
            Refresh();
        }

        void RefreshActive()
        {
            if (brivaRioController.IsOnBoat)
            {
                // On the boat it stops listening to touches, so pressing the joystick cannot bring
                // the arrow back.
                GlobalEvent.JoystickTouchEvent.Remove(Refresh);
                gameObject.SetActive(false);
            }
            else
            {
                // Removing before adding keeps exactly one subscription, however many times this
                // runs.
                GlobalEvent.JoystickTouchEvent.Remove(Refresh);
                GlobalEvent.JoystickTouchEvent.Add(Refresh);
                Refresh();
                // Calling Update directly sets the z offset at once, before the next frame.
                Update();
                gameObject.SetActive(true);
            }
        }

        void Refresh()
        {
            this.Refresh(joystick.isTouchDown);
        }

        void Refresh(bool b)
        {
            gameObject.SetActive(b);
            if (!b)
            {
                Vector3 v3 = transform.localPosition;
                Vector3 v32 = new Vector3(v3.x, v3.y, 0);
                transform.localPosition = v32;
            }
        }

        void Update()
        {
            float mag = joystick.Direction.magnitude;
            Vector3 v3 = transform.localPosition;
            // Example: with far at 3 and a stick magnitude of 0.5 the arrow sits at local z 1.5;
            // on release, Refresh(false) puts z back to 0.
            Vector3 v32 = new Vector3(v3.x, v3.y, mag * far);
            transform.localPosition = v32;
        }
    }
}
