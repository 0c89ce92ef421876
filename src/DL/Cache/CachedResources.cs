using System.Collections.Generic;
using UnityEngine;

namespace DL.Cache
{
    /// <summary>
    /// Resources.Load with a cache by path and type. An entry whose asset has been destroyed is
    /// dropped and loaded again. A path that loads nothing is not cached.
    /// </summary>
    public static class CachedResources
    {
        private static readonly Dictionary<(string, System.Type), Object> _cache = new Dictionary<(string, System.Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            var key = (path, typeof(T));
            if (_cache.TryGetValue(key, out var cached))
            {
                if (cached != null) return (T)cached;
                _cache.Remove(key);
            }

            var asset = Resources.Load<T>(path);
            if (asset != null) _cache[key] = asset;
            return asset;
        }
    }
}
