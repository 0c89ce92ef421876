// Part of the UnityEngine stand-in: fills objects from JSON with Unity's serialization rules (Newtonsoft.Json with a
// contract resolver), builds JSON prefabs, blank placeholders, and gives serialized fields Unity's non-null defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        private static readonly Dictionary<(string, Type), Type> s_Types = new Dictionary<(string, Type), Type>();
        private static Transform s_PrefabRoot;   // context for "./" references while a prefab is filled
        private static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new ObjectRefConverter(), new LayerMaskConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            Error = (s, e) => { Debug.LogWarning("Resources: " + e.ErrorContext.Error.Message); e.ErrorContext.Handled = true; },
        });

        /// <summary>Finds a type by full name, else by simple name among subclasses of <paramref name="baseType"/>.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Types.TryGetValue((name, baseType), out var found)) return found;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
            return s_Types[(name, baseType)] = found;
        }

        internal static void Fill(object target, JObject fields, Transform prefabRoot)
        {
            var prev = s_PrefabRoot;
            s_PrefabRoot = prefabRoot ?? s_PrefabRoot;
            try
            {
                FillDefaults(target, 0);
                if (target is Transform t)
                    foreach (var p in fields.Properties())
                    {
                        var pi = t.GetType().GetProperty(p.Name);
                        if (pi != null && pi.CanWrite) pi.SetValue(t, p.Value.ToObject(pi.PropertyType, s_Serializer));
                    }
                else using (var r = fields.CreateReader()) s_Serializer.Populate(r, target);
            }
            finally { s_PrefabRoot = prev; }
        }

        // ------------------------------------------------------------ prefabs

        internal static GameObject LoadPrefab(JObject json)
        {
            var fills = new List<(Component, JObject)>();
            var root = Build(json, null, fills);
            foreach (var (c, f) in fills) Fill(c, f, root.m_Transform);
            return root;
        }

        private static GameObject Build(JObject j, Transform parent, List<(Component, JObject)> fills)
        {
            var go = new GameObject((string)j["name"] ?? "GameObject", true)
            {
                m_ActiveSelf = (bool?)j["active"] ?? true, tag = (string)j["tag"] ?? "Untagged", layer = (int?)j["layer"] ?? 0
            };
            if (parent != null) { go.m_IsAsset = false; go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            foreach (JObject c in j["components"] as JArray ?? new JArray())
            {
                var type = FindType((string)c["type"], typeof(Component));
                if (type == null) { Debug.LogWarning($"Resources: unknown component type '{c["type"]}' in prefab '{go.name}'"); continue; }
                var comp = EngineHost.AddComponent(go, type);
                if (comp != null && c["fields"] is JObject f) fills.Add((comp, f));
            }
            var t = go.m_Transform;
            if (j["position"] != null) t.localPosition = j["position"].ToObject<Vector3>(s_Serializer);
            if (j["rotation"] != null) t.localEulerAngles = j["rotation"].ToObject<Vector3>(s_Serializer);
            if (j["scale"] != null) t.localScale = j["scale"].ToObject<Vector3>(s_Serializer);
            foreach (JObject ch in j["children"] as JArray ?? new JArray()) Build(ch, t, fills);
            return go;
        }

        private static object PrefabRef(string path, Type type)
        {
            var t = path == "." ? s_PrefabRoot : s_PrefabRoot?.Find(path.Substring(2));
            if (t == null) { Debug.LogWarning($"Resources: prefab reference '{path}' not found"); return null; }
            if (type == typeof(GameObject)) return t.m_GameObject;
            return typeof(Component).IsAssignableFrom(type) ? t.GetComponent(type) : null;
        }

        // ------------------------------------------------------------ placeholders

        internal static GameObject Placeholder(string name, Type wanted)
        {
            var go = new GameObject(name, true) { m_IsPlaceholder = true };
            var own = FindType(name, typeof(MonoBehaviour));
            if (own != null) EngineHost.AddComponent(go, own);
            if (typeof(Component).IsAssignableFrom(wanted) && !wanted.IsAbstract && go.GetComponent(wanted) == null) EngineHost.AddComponent(go, wanted);
            FillBlanks(go, 0);
            return go;
        }

        /// <summary>Gives each null serialized reference field of the object's components a blank object (3 levels deep),
        /// or the object of that type that lives in a loaded scene (a game manager).</summary>
        internal static void FillBlanks(GameObject go, int level, bool refreshOnly = false)
        {
            // Unity leaves an unassigned serialized reference null. Here such a field gets a scene
            // object or a blank child instead, but only for the first three levels of created
            // children; fields deeper than that stay null.
            if (level >= 3) return;
            if (refreshOnly) foreach (var ch in go.m_Transform.m_Children.ToArray()) FillBlanks(ch.m_GameObject, level + 1, true);
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Transform) continue;
                // Unity's own components keep their defaults: a new AudioSource has no clip, an Image no sprite.
                if (c.GetType().Namespace?.StartsWith("UnityEngine") == true) continue;
                foreach (var f in Cloner.Fields(c.GetType()))
                {
                    if (!Cloner.IsSerialized(f) || !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var cur = f.GetValue(c) as Object;
                    if (!(cur is null) && !(cur.m_Destroyed && refreshOnly)) continue;   // a manager of a former boot: look again
                    if (refreshOnly && cur is null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        if (ft.Assembly != typeof(Object).Assembly && ft != typeof(GameObject))
                            foreach (var o in EngineHost.SceneObjects(ft, true)) { value = o; break; }
                        if (value == null && (ft == typeof(GameObject) || !ft.IsAbstract))
                        {
                            var child = new GameObject(f.Name, true) { m_IsAsset = false };
                            child.m_Transform.m_Parent = go.m_Transform;
                            go.m_Transform.m_Children.Add(child.m_Transform);
                            value = ft == typeof(GameObject) ? child : (object)EngineHost.AddComponent(child, ft);
                            FillBlanks(child, level + 1);
                        }
                    }
                    else if (!typeof(ScriptableObject).IsAssignableFrom(ft)) value = Blank(ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        internal static Object Blank(Type type)
        {
            if (type.IsAbstract || type == typeof(Object)) return null;
            try { return (Object)Activator.CreateInstance(type, true); } catch { return null; }
        }

        // ------------------------------------------------------------ Unity's defaults for serialized fields

        /// <summary>Serialized arrays, lists, strings and [Serializable] classes are never null in Unity.</summary>
        internal static void FillDefaults(object target, int depth)
        {
            // Defaults reach nested [Serializable] classes only down to depth 7, which is eight
            // levels, while Unity's serializer goes ten levels deep before it stops.
            if (depth > 7) return;
            foreach (var f in Cloner.Fields(target.GetType()))
            {
                if (!Cloner.IsSerialized(f) || f.GetValue(target) != null) continue;
                var ft = f.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                         && !ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    try { v = Activator.CreateInstance(ft, true); FillDefaults(v, depth + 1); } catch { v = null; }
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        // ------------------------------------------------------------ Newtonsoft plumbing

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var seen = new HashSet<string>();
                return Cloner.Fields(objectType).Where(f => Cloner.IsSerialized(f) && seen.Add(f.Name)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private sealed class ObjectRefConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer s)
            {
                var tok = JToken.Load(reader);
                if (tok.Type != JTokenType.String) return null;
                var path = (string)tok;
                if (string.IsNullOrEmpty(path)) return null;
                if (path == "." || path.StartsWith("./")) return PrefabRef(path, type);
                var o = Resources.Load(path, type);
                if (o == null) Debug.LogWarning($"Resources: '{path}' ({type.Name}) not found");
                return o;
            }
        }

        private sealed class LayerMaskConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(LayerMask);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer s)
            {
                var tok = JToken.Load(reader);
                switch (tok.Type)
                {
                    case JTokenType.Integer: return (LayerMask)(int)tok;
                    case JTokenType.String: return (LayerMask)LayerMask.GetMask(((string)tok).Split(',').Select(x => x.Trim()).ToArray());
                    case JTokenType.Array: return (LayerMask)LayerMask.GetMask(tok.Select(x => (string)x).ToArray());
                    case JTokenType.Object: return (LayerMask)((int?)tok["value"] ?? (int?)tok["m_Mask"] ?? 0);
                    default: return (LayerMask)0;
                }
            }
        }
    }
}
