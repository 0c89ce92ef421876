/*
 * Draws a cyan wire sphere matching the SphereCollider in the scene view whenever _collider is
 * assigned; TargetCollider assigns it from this object's own collider.
 */
using UnityEngine;

namespace FishIdle
{
    [RequireComponent(typeof(SphereCollider))]
    public class SphereColliderGizmos : MonoBehaviour
    {
        public SphereCollider _collider;

        private void TargetCollider()
        {
            _collider = transform.GetComponent<SphereCollider>();
        }

        private void OnDrawGizmos()
        {
            if (null != _collider)
            {
                Gizmos.color = Color.cyan;
                var center = _collider.center;
                // The center offset is multiplied component-wise by lossyScale, while the radius
                // uses only lossyScale.x. For example, radius 0.5 with scale (2,3,1) draws radius
                // 1.
                center.Scale(transform.lossyScale);
                Gizmos.DrawWireSphere(transform.position + center,
                    _collider.radius * transform.lossyScale.x);
            }
        }
    }
}
