using System;
using UnityEngine;

namespace DL.Threading
{
    /// <summary>
    /// Watches the date of UnbiasedTime once a frame, from Initialize on. When it differs from the
    /// last date seen, onCrossDays fires with the current time.
    /// </summary>
    public class Clock
    {
        public static readonly Clock Instance = new Clock();

        public event Action<DateTime> onCrossDays;

        private DateTime _lastDate;
        private Ticker _ticker;

        /// <summary>Takes today as the last date seen and starts watching (again after a reset).</summary>
        public void Initialize()
        {
            _lastDate = UnbiasedTime.Instance.Now().Date;
            if (_ticker == null)
            {
                var go = new GameObject("Clock");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _ticker = go.AddComponent<Ticker>();
            }
        }

        private void Tick()
        {
            var now = UnbiasedTime.Instance.Now();
            if (now.Date == _lastDate) return;
            _lastDate = now.Date;
            onCrossDays?.Invoke(now);
        }

        private sealed class Ticker : MonoBehaviour
        {
            private void Update()
            {
                Instance.Tick();
            }
        }
    }
}
