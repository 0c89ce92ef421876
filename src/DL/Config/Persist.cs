/*
 * Bools are stored as PlayerPrefs ints, 1 for true and 0 for false, and any nonzero int reads back
 * as true. Ints and floats pass straight through.
 */
using UnityEngine;

namespace DL.Config
{
    /// <summary>Device settings kept in PlayerPrefs; a missing key gives the caller's default.</summary>
    public static class Persist
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            // The default is turned into 1 or 0 first, so a missing key reads back as the caller's
            // default.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }
}
