// Stand-in for UnityEngine.Resources: loads from <app dir>/Resources the JSON assets (<path>.json), JSON prefabs
// (<path>.prefab.json, inactive templates) and, for prefab/art paths with no file, blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ClearCache() => s_Cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            bool wantsGo = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            var file = Path.Combine(Root, path);

            if (File.Exists(file + ".json"))
            {
                var asset = LoadAsset(path, file + ".json", type.IsAbstract || type == typeof(Object) ? null : type);
                if (asset != null) return Pick(asset, type);
            }
            if (File.Exists(file + ".prefab.json") && (wantsGo || type == typeof(Object)))
            {
                if (!s_Cache.TryGetValue(path + "#prefab", out var p))
                    s_Cache[path + "#prefab"] = p = AssetLoader.LoadPrefab(JObject.Parse(File.ReadAllText(file + ".prefab.json")));
                return Pick(p, type);
            }
            // Unity returns null when no asset exists at the path, but this stub returns a cached
            // placeholder for a missing GameObject, component or Object. Below, any other concrete
            // type that is not a ScriptableObject gets a cached blank.
            if (wantsGo || type == typeof(Object))
            {
                if (!s_Cache.TryGetValue(path + "#placeholder", out var p))
                    s_Cache[path + "#placeholder"] = p = AssetLoader.Placeholder(Path.GetFileName(path), type);
                return Pick(p, type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            var key = path + "#" + type.FullName;
            if (!s_Cache.TryGetValue(key, out var blank))
            {
                blank = AssetLoader.Blank(type);
                if (blank != null) blank.name = Path.GetFileName(path);
                s_Cache[key] = blank;
            }
            return blank;
        }

        private static Object Pick(Object o, Type type)
        {
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        private static Object LoadAsset(string path, string file, Type wanted)
        {
            if (s_Cache.TryGetValue(path, out var cached)) return cached;
            var json = JObject.Parse(File.ReadAllText(file));
            var typeName = (string)json["$type"] ?? Path.GetFileName(path);
            var type = AssetLoader.FindType(typeName, typeof(Object));
            if (type == null && wanted != null && !typeof(Component).IsAssignableFrom(wanted) && wanted != typeof(GameObject)) type = wanted;
            if (type == null || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            s_Cache[path] = asset;
            asset.name = Path.GetFileName(path);
            AssetLoader.Fill(asset, json, null);
            if (asset is ScriptableObject so) ScriptableObject.Wake(so);
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            var dir = Path.Combine(Root, path.Replace('\\', '/').Trim('/'));
            if (!Directory.Exists(dir)) return list.ToArray();
            var files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                bool prefab = rel.EndsWith(".prefab.json");
                if (prefab && !(typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(Object))) continue;
                rel = rel.Substring(0, rel.Length - (prefab ? 12 : 5));
                Object o = prefab ? Load(rel, typeof(T)) : LoadAsset(rel, f, null);
                if (o != null) o = Pick(o, typeof(T));
                if (o is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded here, and the operation is already complete when it is returned,
        /// whereas Unity frees unused assets and finishes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
