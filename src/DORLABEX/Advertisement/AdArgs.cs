using System;

namespace DORLABEX.Advertisement
{
    /// <summary>
    /// One request to show an ad; name is the placement (the button's videoName).
    /// </summary>
    public class ArgShowAd
    {
        public string name;
    }

    /// <summary>
    /// One request to load an ad for a placement.
    /// </summary>
    public class ArgLoadAd
    {
        public string name;
    }

    /// <summary>
    /// What AdService hands an IAdPlayerAdapter to load: onLoaded reports success.
    /// </summary>
    public class ArgLoadRewardVideo
    {
        public ArgLoadAd argLoad;
        public Action<bool> onLoaded;
    }

    /// <summary>
    /// What AdService hands an IAdPlayerAdapter to show: onShown when the video starts,
    /// onClosed(reward) when it ends; fastForward closes it at once.
    /// </summary>
    public class ArgShowRewardVideo
    {
        public ArgShowAd argShow;
        public ArgLoadAd argLoad;
        public bool fastForward;
        public Action onShown;
        public Action<bool> onClosed;
    }

    public enum RewardVideoShowResult
    {
        Success,
        NotReady,
        Failed
    }

    public enum RewardVideoLoadResult
    {
        Success,
        Loading,
        Failed
    }

    public class AdPlayerError
    {
        public int code;
        public string message;
    }
}
