/*
 * Adds removal by predicate to Dictionary, in two passes.
 */
using System;
using System.Collections.Generic;

namespace DL
{
    public static class DictionaryExtensions
    {
        /// <summary>Removes every entry the predicate matches; returns how many went.</summary>
        public static int Remove<TKey, TValue>(this Dictionary<TKey, TValue> dic, Func<TKey, TValue, bool> match)
        {
            var keys = new List<TKey>();
            foreach (var pair in dic)
            {
                if (match(pair.Key, pair.Value)) keys.Add(pair.Key);
            }
            // Removing inside the foreach above would change the dictionary during enumeration and
            // throw, so deletion waits until matching is done.
            foreach (var key in keys) dic.Remove(key);
            return keys.Count;
        }
    }
}
