// Stand-in for the rewarded-video ad network SDK behind the game's AdService. There is no network:
// every video is ready at once; Show "plays" it for showSeconds of unscaled time (the game sets
// timeScale to 0 during an ad), then closes it with its reward. With skip the close is immediate.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class RewardedVideo
    {
        public static float showSeconds = 1f;

        static RewardedVideoPlayer _player;

        public static bool IsReady(string unitId)
        {
            return true;
        }

        public static void Load(string unitId, Action<bool> onLoaded)
        {
            onLoaded?.Invoke(true);
        }

        /// <summary>
        /// False while another video is playing. onShown runs at once; onClosed(true) after
        /// showSeconds, or at once with skip.
        /// </summary>
        public static bool Show(string unitId, bool skip, Action onShown, Action<bool> onClosed)
        {
            if (_player && _player.onClosed != null)
                return false;
            onShown?.Invoke();
            if (skip)
            {
                onClosed?.Invoke(true);
                return true;
            }
            if (!_player)
                _player = new GameObject("AdNetwork.RewardedVideo").AddComponent<RewardedVideoPlayer>();
            _player.closeAt = Time.unscaledTime + showSeconds;
            _player.onClosed = onClosed;
            return true;
        }
    }

    /// <summary>
    /// Closes the playing video when its time is up.
    /// </summary>
    public class RewardedVideoPlayer : MonoBehaviour
    {
        internal float closeAt;
        internal Action<bool> onClosed;

        void Update()
        {
            if (onClosed != null && Time.unscaledTime >= closeAt)
            {
                var closed = onClosed;
                onClosed = null;
                closed(true);
            }
        }
    }
}
