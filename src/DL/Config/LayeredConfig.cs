using System.Collections.Generic;

namespace DL.Config
{
    /// <summary>
    /// Build settings by key. Only the built-in layer exists: the ad unit codes (whose first
    /// character is a marker the callers drop), the channel and the empty build facts.
    /// An unknown key gives null.
    /// </summary>
    public class LayeredConfig
    {
        public static readonly LayeredConfig Instance = new LayeredConfig();

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>
        {
            { "dl.ohy.rewardVideoCode.ios", "#rewarded-video-ios-placeholder" },
            { "dl.ohy.rewardVideoCode.android", "#rewarded-video-android-placeholder" },
            { "dl.ohy.channel", "default" },
            { "dl.core.bt", "" },
            { "dl.core.gitBranch", "" },
            { "dl.core.changelog", "" },
        };

        public string Get(string key)
        {
            return _values.TryGetValue(key, out var value) ? value : null;
        }
    }
}
