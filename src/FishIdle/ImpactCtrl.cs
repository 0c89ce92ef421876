/*
 * When something enters the trigger, tweens that object over 0.7 s to a point m_Force units ahead
 * along this object's forward axis, easing out exponentially.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class ImpactCtrl : TriggerEventBase
    {
        public float m_Force = 20;

        public override void OnTriggerEnterAction(Collider other)
        {
            base.OnTriggerEnterAction(other);
            Impact(other.transform);
        }

        public void Impact(Transform target)
        {
            "击退".CLog();
            var parent = transform;
            // 计算目标位置
            var pos = target.position + parent.forward * m_Force;
            target.DOMove(pos, 0.7f).SetEase(Ease.OutExpo);
        }
    }
}
