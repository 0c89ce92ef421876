/*
 * Generic ScriptableObject table whose rows live in infos. GetInfoByIndex is 0-based, while
 * GetInfoByLv and GetInfoByID are 1-based; a miss logs an error and returns default(T). The static
 * helpers return fixed results: RefreshAssetData does nothing, GetPath echoes its argument,
 * LoadAll returns an empty array, and DisplayDialog logs the message and returns true.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
namespace FishIdle
{
    public class TableBase<T> : ScriptableObject
    {
        protected const string ResoursPath = "Assets/00_FishIdle/Resources/";
        public T[] infos;

        public int GetInfoLen()
        {
            if (this.infos != null)
            {
                return this.infos.Length;
            }

            // -1 distinguishes an unloaded table from an empty one, which returns 0.
            return -1;
        }

        public T GetInfoByIndex(int index)
        {
            if (this.infos != null)
            {
                // Only the upper bound is checked; a negative index throws instead of logging.
                if (this.infos.Length > index)
                    return this.infos[index];
            }

            Debug.LogError($"{typeof(T).Name} 没有找到数据 id {index}");
            return default;
        }

        public T GetInfoByID(int id)
        {
            return this.GetInfoByLv(id);
        }
        // 获取循环等级
        public T GetInfoByID_Cir(int id)
        {
            var len = this.GetInfoLen();
            // Wraps ids into 1..len. With 5 rows, id 7 gives (6 % 5) + 1 = 2 and id 5 stays 5. Id
            // 0 gives -1 % 5 + 1 = 0, which then logs as not found. An empty table divides by zero
            // and throws.
            id = (id - 1) % len + 1;
            return this.GetInfoByID(id);
        }
        public T GetInfoByLv(int lv)
        {
            if (this.infos != null)
            {
                // Level 1 maps to infos[0], and level infos.Length to the last row.
                if (this.infos.Length >= lv && lv > 0)
                    return this.infos[lv - 1];
            }

            Debug.LogError($"{typeof(T).Name} 没有找到数据 lv {lv}");
            return default;
        }
        public static void RefreshAssetData(UnityEngine.Object obj)
        {
        }

        public static string GetPath(string path = ResoursPath)
        {
            return path;
        }
        public static T0[] LoadAll<T0>(string path) where T0 : Object
        {
            return new T0[0];
        }
        public static bool DisplayDialog(string title, string message, string ok = "", string cancel = "")
        {
            Debug.LogError(message);
            return true;
        }
    }
}
