/*
 * Shows this object only while the player is on the boat and the current skin id equals 1, and
 * re-checks on every player position switch and skin change. Listeners are added in Awake, so
 * playerData must already exist at that point.
 */
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    public class OnLandListener : SysBase
    {
        protected override void Awake()
        {
            base.Awake();
            GlobalEvent.playerSwichPos.Add(OnPlayerSwichPos);
            playerData.CurSkinID.OnValueChanged.Add(OnSwichBoat);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GlobalEvent.playerSwichPos.Remove(OnPlayerSwichPos);
            playerData.CurSkinID.OnValueChanged.Remove(OnSwichBoat);
        }

        private void OnSwichBoat(int index)
        {
            Refresh();
        }
    
        private void OnPlayerSwichPos(bool arg1, CustomFloatingJoystick arg2)
        {
            Refresh();
        }

        void Refresh()
        {
            if (brivaRioController.IsOnBoat)
            {
                int boatID = DataManager.Instance.playerData.CurSkinID.value;
                // The listeners stay registered while the object is inactive, because they are
                // removed only in OnDestroy, so this check can turn the object back on.
                gameObject.SetActive(boatID == 1);
            }
            else
            {
                this.SetActive(false);
            }
        }
    
    }
}
