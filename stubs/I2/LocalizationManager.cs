// Stand-in for I2 Localization (Inter Illusion, I2.Loc): looks terms up in the language source Resources/I2Languages.json
// ({"languages":[..],"codes":[..],"terms":{"Term":["text per language",..]}}), read once beside the build output.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    public static class LocalizationManager
    {
        static List<string> languages, codes;
        static Dictionary<string, string[]> terms;
        static string current;

        /// <summary>Fired when CurrentLanguage changes to another supported language.</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        static void Load()
        {
            if (terms != null) return;
            languages = new List<string>(); codes = new List<string>(); terms = new Dictionary<string, string[]>();
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
            if (!File.Exists(file)) return;
            var root = JObject.Parse(File.ReadAllText(file));
            foreach (var l in (JArray)root["languages"] ?? new JArray()) languages.Add((string)l);
            foreach (var c in (JArray)root["codes"] ?? new JArray()) codes.Add((string)c);
            if (root["terms"] is JObject ts)
                foreach (var p in ts.Properties())
                    terms[p.Name] = p.Value is JArray a ? a.ToObject<string[]>() : new[] { (string)p.Value };
        }

        /// <summary>The language in use: the one saved in PlayerPrefs ("I2 Language") if supported, else the device's
        /// (as I2 picks Application.systemLanguage; the stand-in device is English), else the first.</summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                if (current == null)
                {
                    string saved = PlayerPrefs.GetString("I2 Language", "");
                    current = languages.Contains(saved) ? saved : languages.Contains("English") ? "English" : languages.Count > 0 ? languages[0] : "";
                }
                return current;
            }
            set
            {
                Load();
                if (!languages.Contains(value) || value == CurrentLanguage) return;
                current = value;
                PlayerPrefs.SetString("I2 Language", value);
                OnLocalizeEvent?.Invoke();
            }
        }

        public static string CurrentLanguageCode
        {
            get { int i = languages.IndexOf(CurrentLanguage); return i >= 0 && i < codes.Count ? codes[i] : ""; }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) { Load(); return new List<string>(languages); }

        /// <summary>True with the current language's text if the term exists and that text is not empty.</summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null,
            bool allowLocalizedParameters = true)
        {
            Translation = null;
            Load();
            if (string.IsNullOrEmpty(Term) || !terms.TryGetValue(Term, out var texts)) return false;
            int i = languages.IndexOf(overrideLanguage ?? CurrentLanguage);
            if (i >= 0 && i < texts.Length) Translation = texts[i];
            return !string.IsNullOrEmpty(Translation);
        }

        /// <summary>The current language's text, or null for a missing term (as I2).</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            TryGetTranslation(Term, out string t, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);
            return t;
        }
    }
}
