// Stand-in for UnityEngine.Object: base of every engine object; fake-null after Destroy, Instantiate, Find*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceID = ++s_NextId;
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }
        public int GetInstanceID() => m_InstanceID;

        public static implicit operator bool(Object exists) => !(exists is null) && !exists.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            if (y is null) return x is null || x.m_Destroyed;
            if (x is null) return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_Destroyed;
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => $"{name} ({GetType().FullName})";

        internal Object RawClone() { var o = (Object)MemberwiseClone(); o.m_InstanceID = ++s_NextId; o.m_Destroyed = false; return o; }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) EngineHost.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored here, so any live object is destroyed; Unity refuses to destroy an
        /// asset unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => EngineHost.DontDestroyOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)EngineHost.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)EngineHost.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)EngineHost.Instantiate(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => EngineHost.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => EngineHost.Instantiate(original, parent, false, null, null);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (var o in EngineHost.SceneObjects(typeof(T), includeInactive)) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in EngineHost.SceneObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in EngineHost.SceneObjects(type, false)) return o;
            return null;
        }
    }
}
