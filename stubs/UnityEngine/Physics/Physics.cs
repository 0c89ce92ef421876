// Stand-in for UnityEngine.Physics, QueryTriggerInteraction, RaycastHit filling: geometric queries over
// the enabled colliders on active objects in the layer mask (see Collider for the shapes); gravity.
// Nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && !(c.isTrigger && q == QueryTriggerInteraction.Ignore))
                    yield return c;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int n = 0;
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                if (n == results.Length) break;
                if (c.SqrDistance(position) <= radius * radius) results[n++] = c;
            }
            return n;
        }

        static int Cast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance,
            int layerMask, QueryTriggerInteraction q)
        {
            Vector3 d = direction.normalized;
            int n = 0;
            foreach (var c in Colliders(layerMask, q))
            {
                if (n == results.Length) break;
                // Only point is set on the hit; Unity's RaycastHit also carries the collider,
                // distance and normal, which stay at their defaults in this stub.
                if (c.Cast(origin, d, maxDistance, radius, out float t))
                    results[n++] = new RaycastHit { point = origin + d * (t + radius) };
            }
            return n;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction) =>
            Cast(ray.origin, 0, ray.direction, results, maxDistance, layerMask, queryTriggerInteraction);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results,
            float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, results, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
    }
}
