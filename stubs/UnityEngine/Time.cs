// Stand-in for UnityEngine.Time: simulated clock advanced by EngineHost.Step (1/56 s per frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 56f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This is simulated time, not wall-clock time as in Unity. timeSinceLevelLoad below is the
        /// total scaled time and is never reset by a scene load.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time;
        public static float fixedDeltaTime { get; set; } = FrameStep;
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; fixedDeltaTime = FrameStep; }
    }
}
