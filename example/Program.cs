// The host: registers the game's two scenes, starts "LauncherScene" as the game does and runs frames.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 600;
            SceneBuilder.Boot();
            EngineHost.Step(frames);
            EngineHost.Broadcast("OnApplicationQuit");
            Debug.Log($"Ran {frames} frames ({Time.time:0.0} s of game time).");
            return 0;
        }
    }
}
