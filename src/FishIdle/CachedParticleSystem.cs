/*
 * Pools particle system clones of one origin prefab. GetOrCreate reuses a pooled clone returned at
 * least 0.2 s ago, or instantiates a new one, and records it as alive. Update, which the owner
 * must call each frame, sends alive clones whose GameObject went inactive back through Return. It
 * also destroys pooled clones older than ttl, except the first guarantees entries. Return destroys
 * a clone instead of pooling it once the pool holds capacity entries.
 */
using DL.Collections;
using UnityEngine;

namespace FishIdle
{
    public class CachedParticleSystem
    {
        public ParticleSystem origin;

        public bool autoParent = true;

        public Transform parent;
        
        private Transform _runtimeParent;
        private FastArray<Instance> pool;
        private FastArray<AliveInstance> alive;
        /// <summary>
        /// Pool slots from index 0 up to this count are never expired by Update; 4 by default.
        /// </summary>
        public int guarantees = 1 + 3;
        /// <summary>
        /// Largest pool size Return keeps; 16 by default, after which returned clones are
        /// destroyed.
        /// </summary>
        public int capacity = 8 + 8;
        /// <summary>
        /// Unscaled seconds a pooled entry past the guaranteed ones may wait before Update destroys
        /// it.
        /// </summary>
        public float ttl = 20;
        
        public ParticleSystem GetOrCreate(
            Vector3 position
            , Quaternion rotation
        )
        {
            ParticleSystem ps = null;
            bool newCreated = false;
            if (null == pool)
            {
                newCreated = true;
                ps = CreateNewParticle(origin, position, rotation);
            }
            float currentTime = Time.unscaledTime;
            int count = null == pool ? 0 : pool.Count;
            for (int i = 0; i < count && !newCreated; ++i)
            {
                // Entries returned less than 0.2 s ago are skipped; Abs keeps the test valid
                // whichever time is larger.
                if (Mathf.Abs(currentTime - pool[i].returnTime) >= 0.2f)
                {
                    newCreated = true;
                    ps = pool[i].ps;
                    pool.RemoveAt(i);
                    Transform trf = ps.transform;
                    // worldPositionStays false, then the world pose is set explicitly, so nothing
                    // from the earlier parent carries over.
                    trf.SetParent(GetParent(), false);
                    trf.SetPositionAndRotation(position, rotation);
                    ps.gameObject.SetActive(true);
                    break;
                                    
                }
            }
            if (!newCreated)
            {
                ps = CreateNewParticle(origin, position, rotation);
            }
            if (null == alive)
            {
                alive = new FastArray<AliveInstance>(2);
            }
            // Every clone handed out is tracked so Update can notice when it deactivates itself.
            alive.Add(new AliveInstance{ps = ps});
            return ps;
        }

        public void Return(ParticleSystem target)
        {
            if (null != pool && pool.Count >= capacity)
            {
                DestroyParticle(target);
                return;
            }
            if (null == pool)
            {
                pool = new FastArray<Instance>(4);
            }
            int instanceID = target.GetInstanceID();
            // A second return of the same instance ID is logged and ignored, so one object never
            // fills two pool slots.
            if (pool.Contains(item => item.instanceID == instanceID))
            {
                DORLABEX.Logging.SLog.Error("Particle already in cache!");
                return;
            }
            target.gameObject.SetActive(false);
            Instance inst = new Instance();
            inst.ps = target;
            inst.instanceID = instanceID;
            inst.returnTime = Time.unscaledTime;
            pool.Add(inst);
        }

        public void Update()
        {
            if (null != alive)
            {
                // The index only advances when nothing is removed, because RemoveAt shifts later
                // items down.
                for (int i = 0; i < alive.Count; )
                {
                    if (!alive[i].ps.gameObject.activeSelf)
                    {
                        Return(alive[i].ps);
                        alive.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
            if (null != pool)
            {
                float currentTime = Time.unscaledTime;
                int count = pool.Count;
                // Scanning starts at guarantees: with 4 guaranteed and 6 pooled, only indices 4
                // and 5 can expire. count shrinks with each removal.
                for (int i = guarantees; i < count; )
                {
                    if (Mathf.Abs(currentTime - pool[i].returnTime) >= ttl)
                    {
                        DestroyParticle(pool[i].ps);
                        pool.RemoveAt(i);
                        --count;
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
        }

        public void DestroyCachedParticles()
        {
            if (null == pool)
            {
                return;
            }

            // Only pooled clones are destroyed here; alive ones are left as they are.
            for (int i = pool.Count - 1; i >= 0; --i)
            {
                GameObject.Destroy(pool[i].ps.gameObject);
            }
            pool.Clear();
        }

        private Transform GetParent()
        {
            Transform parent_ = parent;
            if (null == parent_)
            {
                // With no assigned parent, one holder GameObject named after the origin is created
                // lazily. With autoParent off, null is returned and clones go to the scene root.
                if (autoParent && null == _runtimeParent)
                {
                    GameObject go = new GameObject(string.Format("cache-{0}-{1}", origin.name, origin.GetInstanceID()));
                    _runtimeParent = go.transform;
                }
                parent_ = _runtimeParent;
            }
            return parent_;
        }

        private ParticleSystem CreateNewParticle(ParticleSystem origin, Vector3 position, Quaternion rotation)
        {
            ParticleSystem ps = ParticleSystem.Instantiate(origin, position, rotation, GetParent());
            ParticleSystem.MainModule main = ps.main;
            // The Disable stop action deactivates a finished clone, which is the signal Update
            // uses to reclaim it.
            main.stopAction = ParticleSystemStopAction.Disable;
            if (!ps.gameObject.activeSelf)
            {
                ps.gameObject.SetActive(true);
            }
            return ps;
        }

        private void DestroyParticle(ParticleSystem ps)
        {
            GameObject.Destroy(ps.gameObject);
        }

        class Instance
        {
            public ParticleSystem ps;
            public int            instanceID;
            public float          returnTime;
        }

        class AliveInstance
        {
            public ParticleSystem ps;
        }
    }
}
