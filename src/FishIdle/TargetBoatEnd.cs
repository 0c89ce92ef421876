/*
 * Reports the horizontal distance between the boat and this point as the first board's joint
 * distance, using the TriggerFirstBoadJointDis event that FishBoardManager handles. The distance
 * is sent at Start, again on the next frame, then three more times one second apart, and on every
 * WeaponSizeChanged event.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Animations;

namespace FishIdle
{
    public class TargetBoatEnd : SysBase
    {
        protected override void AddEvent()
        {
            base.AddEvent();
            GlobalEvent.WeaponSizeChanged.Add(Target);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.WeaponSizeChanged.Remove(Target);
        }

        void Start()
        {
            Target();
            //鱼竿体型可能加载的慢，所以延迟一下再开始追踪
            StartCoroutine("DelayTarget");
        }
        private void Target()
        {
            var boat = mainScene.boatCtr;
            // Height is ignored, so only the XZ separation sets the joint length.
            float jointDis = Vector2.Distance(new Vector2(boat.transform.position.x, boat.transform.position.z),
                new Vector2(transform.position.x,transform.position.z));
            GlobalEvent.TriggerFirstBoadJointDis.Emit(jointDis);
        }
        IEnumerator DelayTarget()
        {
            yield return null;
            Target();
            yield return new WaitForSeconds(1f);
            Target();
            yield return new WaitForSeconds(1f);
            Target();
            yield return new WaitForSeconds(1f);
            Target();
        }
    }
}
