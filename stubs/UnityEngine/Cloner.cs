// Part of the UnityEngine stand-in: Object.Instantiate. Clones a GameObject hierarchy component by component and points
// references into the original hierarchy at the clones (fields, arrays, List<T>, [Serializable] classes and structs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                Object copy;
                try { copy = (Object)Activator.CreateInstance(original.GetType(), true); CopyFields(original, copy, new Dictionary<Object, Object>()); }
                catch (MissingMethodException) { copy = original.RawClone(); }
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Wake(so);
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            root.name = srcGo.name + "(Clone)";
            if (srcGo.m_IsPlaceholder) AssetLoader.FillBlanks(root, 0, true);

            var t = root.m_Transform;
            var st = srcGo.m_Transform;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            else root.m_Scene = EngineHost.SceneForNewObject();
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (worldPositionStays || parent == null) { t.position = st.position; t.rotation = st.rotation; }
            root.m_IsAsset = false;
            if (root.activeInHierarchy) EngineHost.Wake(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer };
            map[src] = go;
            if (src.m_Transform is RectTransform srt)
            {
                var rt = EngineHost.ToRectTransform(go);
                rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
            }
            go.m_Transform.CopyLocal(src.m_Transform);
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (Exception e) { Debug.LogException(e.InnerException ?? e); continue; }
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                EngineHost.AttachComponent(go, nc, false);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var ch in src.m_Transform.m_Children)
            {
                var cc = CloneTree(ch.m_GameObject, map, pairs);
                cc.m_IsAsset = false;
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object) && t != typeof(ScriptableObject); t = t.BaseType)
                list.AddRange(t.GetFields(Flags));
            return s_Fields[type] = list.ToArray();
        }

        /// <summary>Unity's serialization rule: public or [SerializeField], not [NonSerialized], not readonly.</summary>
        internal static bool IsSerialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = f.GetValue(src);
                // Every field is copied, serialized or not, unlike Unity's Instantiate, which
                // copies only serialized fields. The only exceptions here are delegates and
                // non-serialized class instances other than arrays and lists, which keep the value
                // the new instance's constructor gave them, because Clone returns false for them.
                if (Clone(v, IsSerialized(f), map, 0, out var nv)) f.SetValue(dst, nv);
            }
        }

        /// <summary>Computes the clone's value; false = keep the value the new instance got from its constructor.</summary>
        private static bool Clone(object v, bool serialized, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null: return true;
                case Object o: result = map.TryGetValue(o, out var m) ? m : o; return true;
                case string _: return true;
                case Delegate _: return false;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 8) return true;
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) if (Clone(na.GetValue(i), serialized, map, depth + 1, out var e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) nl.Add(Clone(item, serialized, map, depth + 1, out var e) ? e : item);
                result = nl;
                return true;
            }
            // Any UnityEventBase-derived event comes out as a new, empty instance. Unity instead
            // copies an event's serialized persistent listeners into the clone, pointing at the
            // cloned objects where they target the hierarchy.
            for (var t = type; t != null; t = t.BaseType)
                if (t.Name == "UnityEventBase") { result = Activator.CreateInstance(type, true); return true; }
            if (type.IsValueType || (serialized && type.IsDefined(typeof(SerializableAttribute), false)))
            {
                var copy = type.IsValueType ? v : s_MemberwiseClone.Invoke(v, null);
                foreach (var f in Fields(type))
                    if (!f.IsLiteral && Clone(f.GetValue(copy), serialized && IsSerialized(f), map, depth + 1, out var fv)) f.SetValue(copy, fv);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
