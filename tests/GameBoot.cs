using System;
using System.IO;
using Example;
using FishIdle;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Boots the game the way example/ does, on a fresh (or a given) persistent data folder.</summary>
    public static class GameBoot
    {
        /// <summary>Unloads the former boot, points persistentDataPath at <paramref name="dataPath"/> (a new temporary
        /// folder when null), starts the launcher and runs frames until the main scene is up.</summary>
        public static string Boot(string dataPath = null, int frames = 10)
        {
            EngineHost.Reset();
            MonoPool.Clear();   // a static pool of the game: it still parks the former boot's objects
            dataPath ??= Path.Combine(Path.GetTempPath(), "fishidle-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            SceneBuilder.Boot();
            EngineHost.Step(frames);
            return dataPath;
        }

        public static PlayerData PD => UnityEngine.Object.FindObjectOfType<PlayerData>();

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);

        /// <summary>Runs the frames that <paramref name="seconds"/> of game time take.</summary>
        public static void Run(float seconds) => EngineHost.Step(Mathf.CeilToInt(seconds * 56f / Mathf.Max(Time.timeScale, 0.0001f)));
    }
}
