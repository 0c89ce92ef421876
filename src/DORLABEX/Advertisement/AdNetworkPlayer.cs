/*
 * Adapts the ad network's RewardedVideo calls, all made with unitId, to IAdPlayerAdapter. Load and
 * Show set a flag in playerState before calling the SDK and clear it in the SDK's callback, so
 * playerState tells whether a load or a video is still running. Show also clears its flag at once
 * when the SDK refuses the video.
 */
using AdNetwork;

namespace DORLABEX.Advertisement
{
    /// <summary>
    /// The IAdPlayerAdapter over the ad network SDK (AdNetwork.RewardedVideo).
    /// </summary>
    public class AdNetworkPlayer : IAdPlayerAdapter
    {
        public string name { get; set; } = "AdNetwork";
        public string version { get; set; } = "1";
        public AdPlayerCapability capability { get; set; } = AdPlayerCapability.UnityInitial | AdPlayerCapability.Load
            | AdPlayerCapability.CheckShowReady | AdPlayerCapability.EditorSupport;
        public int initialCriteria { get; set; }
        public AdPlayerState playerState { get; set; }
        /// <summary>
        /// Every SDK call passes this id, and Initialize does nothing, so no setup is needed before
        /// the first load.
        /// </summary>
        public string unitId = "rewarded_video";

        public void Initialize()
        {
        }

        public RewardVideoLoadResult LoadRewardVideo(ArgLoadRewardVideo argLoad)
        {
            playerState |= AdPlayerState.LoadingRewardVideo;
            RewardedVideo.Load(unitId, ok =>
            {
                playerState &= ~AdPlayerState.LoadingRewardVideo;
                argLoad.onLoaded?.Invoke(ok);
            });
            // The flag is cleared only by the callback, so Loading means that callback has not run
            // by the time Load returns; AdService reads its loaded value right after this call.
            return (playerState & AdPlayerState.LoadingRewardVideo) != 0 ? RewardVideoLoadResult.Loading : RewardVideoLoadResult.Success;
        }

        public RewardVideoShowResult IsRewardVideoReadyToShow(ArgShowRewardVideo argShow)
        {
            return RewardedVideo.IsReady(unitId) ? RewardVideoShowResult.Success : RewardVideoShowResult.NotReady;
        }

        public RewardVideoShowResult ShowRewardVideo(ArgShowRewardVideo argShow)
        {
            playerState |= AdPlayerState.PlayingRewardVideo;
            bool shown = RewardedVideo.Show(unitId, argShow.fastForward, argShow.onShown, reward =>
            {
                playerState &= ~AdPlayerState.PlayingRewardVideo;
                argShow.onClosed?.Invoke(reward);
            });
            if (shown)
                return RewardVideoShowResult.Success;
            playerState &= ~AdPlayerState.PlayingRewardVideo;
            return RewardVideoShowResult.Failed;
        }
    }
}
