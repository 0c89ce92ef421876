/*
 * Turns camera GameObjects on and off in response to global events: joystick touch toggles
 * DownBoatCinemachine, moving between boat and land toggles PersonCamera, and the trigger-UI event
 * toggles uiDownCinemachine. Handlers are registered at priority 1000 through the SysBase
 * AddEvent/RemoveEvent hooks. Start applies the initial state so the cameras match the player's
 * position before any event arrives. SwichTarget also broadcasts the chosen target on the static
 * switchTarget signal.
 */
using System.Collections.Generic;
using DG.DemiLib;
using DG.DemiLib.External;
using DG.Tweening;
using FishIdle;
using FishIdle.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class CinemachineCtr : SysBase
    {
        public enum TargetType
        {
            None,
            Boat,
            Player
        }

        public GameObject BoatCamera;
        public GameObject DownBoatCinemachine;
        public GameObject PersonCamera;
        public TargetType targetType = TargetType.Boat;
        public GameObject uiDownCinemachine;
        /// <summary>
        /// Static, so every instance shares it; listeners receive the TargetType passed to
        /// SwichTarget.
        /// </summary>
        public static DORLABEX.EventDispacher.LazySignal<TargetType> switchTarget;

        protected override void AddEvent()
        {
            GlobalEvent.JoystickTouchEvent.Add(OnTouch, 1000);
            GlobalEvent.playerSwichPos.Add(OnPlayerSwichPos, 1000);
            GlobalEvent.TriggerUIEvent.Add(HandleTriggerUI, 1000);
        }

        protected override void RemoveEvent()
        {
            GlobalEvent.JoystickTouchEvent.Remove(OnTouch);
            GlobalEvent.playerSwichPos.Remove(OnPlayerSwichPos);
            GlobalEvent.TriggerUIEvent.Remove(HandleTriggerUI);
        }

        private void Start()
        {
            // Seeds the camera state from brivaRioController.IsOnBoat. The handler ignores its
            // joystick argument, so null is passed.
            OnPlayerSwichPos(brivaRioController.IsOnBoat, null);
            OnTouch(false);
            HandleTriggerUI(false);
        }

        private void HandleTriggerUI(bool arg)
        {
            uiDownCinemachine.SetActive(arg);
        }

        public void OnTouch(bool isOnTouch)
        {
            DownBoatCinemachine.SetActive(isOnTouch);
        }

        private void OnPlayerSwichPos(bool isBoat, CustomFloatingJoystick joystick)
        {
            // The person camera is on exactly when the player is off the boat.
            PersonCamera.SetActive(!isBoat);
        }

        public void SwichTarget(TargetType type)
        {
            // Any type other than Boat, including None, counts as off the boat and turns the
            // person camera on.
            var isBoat = type == TargetType.Boat;
            PersonCamera.SetActive(!isBoat);
            switchTarget.Emit(type);
        }

        //调试开关 左上角UI 和 右下角UI Button控制
        private void TouchOn()
        {
            OnTouch(true);
        }

        private void TouchUp()
        {
            OnTouch(false);
        }

        private void LookBoat()
        {
            SwichTarget(TargetType.Boat);
        }

        private void LookPlayer()
        {
            SwichTarget(TargetType.Player);
        }
    }
}
