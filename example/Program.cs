// The host: registers the game's two scenes, starts "LauncherScene" as the game does and runs frames.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The first argument sets the frame count when it parses as an int, so "1200" runs
            // 1200 frames; no argument, or text such as "abc", falls back to 600.
            int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 600;
            SceneBuilder.Boot();
            EngineHost.Step(frames);
            EngineHost.Broadcast("OnApplicationQuit");
            // FindObjectOfType gives null when no such object is alive, so the ?. reads below
            // print an empty value instead of throwing.
            var pd = Object.FindObjectOfType<FishIdle.PlayerData>();
            Debug.Log($"Ran {frames} frames ({Time.time:0.0} s of game time): {Object.FindObjectsOfType<FishIdle.Game.FishView>().Length} fish in the sea, " +
                      $"freighter at {Object.FindObjectOfType<FishIdle.BoatMoveBehaviour>()?.transform.position}, gold {pd?.goldCount.value}, factory {Object.FindObjectOfType<FishIdle.FactoryWorkCtr>()?.curStateId}.");
            return 0;
        }
    }
}
