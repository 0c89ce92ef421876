/*
 * Drives the boat's child Animator every frame from the boat state. While the player is on the
 * boat, playback speed is 1 plus the boat speed buff and the speed parameter is the normalised
 * boat speed. Off the boat the speed parameter is 0. With no Animator found the component destroys
 * itself.
 */
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.Assertions;

namespace FishIdle
{
    public class BoatAnimCtr : SysBase
    {
        Animator anim;
        void Start()
        {
            anim = transform.GetComponentInChildren<Animator>(true);
            if (null == anim)
            {
                Destroy(this);
            }
            RefreshAnim();
        }
        private void Update()
        {
            RefreshAnim();
        }
        void RefreshAnim()
        {
            if (null != anim)
            {
                if (brivaRioController.IsOnBoat)
                {
                    // For example, a boat speed buff of 0.5 plays the animations at 1.5 times
                    // normal speed.
                    anim.speed = (1f + mgrBuff.GetBoatSpeedBuff());
                    anim.SetFloat("speed", boatCtr.GetBoatSpeedNormalize());
                }
                else
                {
                    anim.SetFloat("speed", 0);
                }
            }
        }
    }
}
