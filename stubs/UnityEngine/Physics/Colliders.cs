// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider: shape data only. Physics' queries
// read the world shape: a sphere (center, radius * largest scale) or an axis-aligned box (bounds);
// rotation of boxes is ignored. Prefab JSON sets them by Unity's serialized names (m_Radius, m_IsTrigger ...). No contacts or trigger messages are generated.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true, m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        // World-space box around the collider (a point at the transform for the base class).
        public virtual Bounds bounds => new Bounds { center = transform.position, size = Vector3.zero };

        // Squared distance from p to the shape (0 inside).
        internal virtual float SqrDistance(Vector3 p)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            var q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (q - p).sqrMagnitude;
        }

        // Entry distance of a ray (direction normalized) into the shape grown by `inflate`;
        // false when it misses, starts inside, or enters beyond maxDistance.
        internal virtual bool Cast(Vector3 o, Vector3 d, float maxDistance, float inflate, out float t)
        {
            Bounds b = bounds;
            Vector3 min = b.min - Vector3.one * inflate, max = b.max + Vector3.one * inflate;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far && near >= 0 && near <= maxDistance;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center, m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds
                {
                    center = transform.position + transform.TransformDirection(new Vector3(center.x * s.x, center.y * s.y, center.z * s.z)),
                    size = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)),
                };
            }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        Vector3 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return transform.position + transform.TransformDirection(new Vector3(center.x * s.x, center.y * s.y, center.z * s.z));
            }
        }

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds { center = WorldCenter, size = Vector3.one * (2 * WorldRadius) };

        internal override float SqrDistance(Vector3 p)
        {
            float d = Mathf.Max(0, Vector3.Distance(p, WorldCenter) - WorldRadius);
            return d * d;
        }

        internal override bool Cast(Vector3 o, Vector3 d, float maxDistance, float inflate, out float t)
        {
            float r = WorldRadius + inflate;
            Vector3 m = o - WorldCenter;
            float b = m.x * d.x + m.y * d.y + m.z * d.z, c = m.sqrMagnitude - r * r, disc = b * b - c;
            t = -b - Mathf.Sqrt(Mathf.Max(0, disc));
            return c > 0 && disc >= 0 && t >= 0 && t <= maxDistance;
        }
    }
}
