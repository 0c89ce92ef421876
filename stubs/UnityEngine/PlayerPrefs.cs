// Stand-in for UnityEngine.PlayerPrefs: key/value store kept in <persistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Data;
        private static string s_Path;

        private static Dictionary<string, object> Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Data == null || s_Path != path)
                {
                    s_Path = path;
                    s_Data = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null;
                    s_Data ??= new Dictionary<string, object>();
                }
                return s_Data;
            }
        }

        /// <summary>
        /// Each Set rewrites the whole file at once; Unity keeps changes in memory and writes them
        /// on Save or when the application quits.
        /// </summary>
        private static void Set(string key, object v) { Data[key] = v; Save(); }
        private static T Get<T>(string key, T def)
        {
            if (!Data.TryGetValue(key, out var v) || v == null) return def;
            try { return (T)System.Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture); } catch { return def; }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() { if (s_Data != null) File.WriteAllText(s_Path, JsonConvert.SerializeObject(s_Data)); }
    }
}
