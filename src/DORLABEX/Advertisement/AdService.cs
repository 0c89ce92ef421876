using System;
using DORLABEX.EventDispacher;
using UnityEngine;

namespace DORLABEX.Advertisement
{
    /// <summary>
    /// Shows rewarded videos through one IAdPlayerAdapter and announces each step: load start,
    /// load success or failure, show, and close (with or without reward).
    /// </summary>
    public class AdService
    {
        public static AdService current { get; } = new AdService(new AdNetworkPlayer());

        public LazySignal<IAdPlayerAdapter, ArgLoadAd> onRewardVideoStartLoad;
        public LazySignal<IAdPlayerAdapter, ArgLoadAd> onRewardVideoLoadSucess;
        public LazySignal<IAdPlayerAdapter, ArgLoadAd, AdPlayerError> onRewardVideoLoadFailed;
        public LazySignal<ArgShowAd, ArgLoadAd> onRewardVideoShow;
        public LazySignal<bool, ArgShowAd, ArgLoadAd> onRewardVideoClosed;

        /// <summary>
        /// Closes every video as soon as it is shown (the cheat "Skip Ads").
        /// </summary>
        public bool FastForward { get; set; }

        public IAdPlayerAdapter player { get; }

        public AdService(IAdPlayerAdapter player)
        {
            this.player = player;
            player.Initialize();
        }

        /// <summary>
        /// Loads, then shows the video for a placement. onClosed runs after the service's own
        /// onRewardVideoClosed. A video that cannot be loaded or shown does not call back.
        /// </summary>
        public void ShowRewardVideo(string videoName, Action<bool, ArgShowAd, ArgLoadAd> onClosed)
        {
            var argShow = new ArgShowAd { name = videoName };
            var argLoad = new ArgLoadAd { name = videoName };
            bool loaded = false;
            onRewardVideoStartLoad.Emit(player, argLoad);
            player.LoadRewardVideo(new ArgLoadRewardVideo { argLoad = argLoad, onLoaded = ok => loaded = ok });
            if (!loaded)
            {
                onRewardVideoLoadFailed.Emit(player, argLoad, new AdPlayerError { message = "not loaded" });
                return;
            }
            onRewardVideoLoadSucess.Emit(player, argLoad);

            var argShowVideo = new ArgShowRewardVideo
            {
                argShow = argShow,
                argLoad = argLoad,
                fastForward = FastForward,
                onShown = () => onRewardVideoShow.Emit(argShow, argLoad),
                onClosed = reward =>
                {
                    onRewardVideoClosed.Emit(reward, argShow, argLoad);
                    onClosed?.Invoke(reward, argShow, argLoad);
                }
            };
            if (player.IsRewardVideoReadyToShow(argShowVideo) != RewardVideoShowResult.Success
                || player.ShowRewardVideo(argShowVideo) != RewardVideoShowResult.Success)
            {
                Debug.LogWarning("reward video not shown: " + videoName);
            }
        }
    }
}
