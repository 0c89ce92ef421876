// Stand-in for UnityEngine.ParticleSystem: no particles. Play() starts it; it is alive for main.duration
// seconds (scaled time; 1 s for these blank effects) unless main.loop. Components other than
// MonoBehaviours get no frame messages here, so play-on-awake and the stop action (kept in main.stopAction)
// do not happen.
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public ParticleSystemStopAction stopAction { get => ps.stopAction; set => ps.stopAction = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
        }

        ParticleSystemStopAction stopAction;
        float duration = 1;
        bool loop;
        bool playing;
        float startTime;

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && (loop || Time.time < startTime + duration);

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() => playing = false;

        public bool IsAlive(bool withChildren) =>
            isPlaying || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.isPlaying);
    }
}
