/*
 * Moves the player between boat and land each time this trigger fires, and swaps the layers it
 * listens for to match. While the player is on the boat it watches boatLayerMask, otherwise
 * playerLayerMask. Start sets the mask from the current state. Each touch-up calls
 * OnSwichPlayerPos with the opposite state and flips the mask.
 */
using UnityEngine;

using DORLABEX.Util;

namespace FishIdle
{
    public class BoatLandTrigger : TriggerEventBase
    {
        public LayerMask boatLayerMask;
        public LayerMask playerLayerMask;

        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();
            // This is only a default; Start replaces it once the real on-boat state can be read.
            layerMask = boatLayerMask;
        }
        void Start()
        {
            if (MBSingleton<DataManager>.Instance._sysBox.brivaRioController.IsOnBoat)
            {
                layerMask = boatLayerMask;
            }
            else
            {
                layerMask = playerLayerMask;
            }
        }
        public override void OnTriggerTouchUpAction(Collider other)
        {
            if (MBSingleton<DataManager>.Instance._sysBox.brivaRioController.IsOnBoat)
            {
                MBSingleton<DataManager>.Instance._sysBox.brivaRioController.OnSwichPlayerPos(false);
                layerMask = playerLayerMask;
            }
            else
            {
                isTriggering = true;
                MBSingleton<DataManager>.Instance._sysBox.brivaRioController.OnSwichPlayerPos(true);
                layerMask = boatLayerMask;
            }
        }
    }
}
