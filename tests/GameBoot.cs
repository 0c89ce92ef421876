using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
            Reset();
            dataPath ??= Path.Combine(Path.GetTempPath(), "fishidle-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            SceneBuilder.Boot();
            EngineHost.Step(frames);
            return dataPath;
        }

        /// <summary>Unloads every object; the game's statics that hold engine objects start as in a fresh domain:
        /// the static MonoPool drops the former boot's objects, CoroutineManager makes its host object again.</summary>
        public static void Reset()
        {
            EngineHost.Reset();
            MonoPool.Clear();
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            var host = typeof(CoroutineManager).GetField("_behaviour", statics);
            if (host.GetValue(null) as MonoBehaviour != null) return;   // made just now by its static constructor
            var go = new GameObject("CoroutineManager");
            host.SetValue(null, go.AddComponent(typeof(CoroutineManager).Assembly.GetType("CoroutineMonoBehaviour")));
            typeof(CoroutineManager).GetField("coroutines", statics).SetValue(null, new Dictionary<string, Coroutine>());
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        /// <summary>A message the engine sends to the component: a physics trigger's (OnTriggerEnter/Stay/Exit, with the
        /// other collider) or a renderer's (OnBecameVisible/Invisible, no argument); the stand-in sends neither.</summary>
        public static void Trigger(Component target, string message, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null) { m.Invoke(target, args); return; }
            }
        }

        public static PlayerData PD => UnityEngine.Object.FindObjectOfType<PlayerData>();

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);

        /// <summary>Runs the frames that <paramref name="seconds"/> of game time take.</summary>
        public static void Run(float seconds) => EngineHost.Step(Mathf.CeilToInt(seconds * 56f / Mathf.Max(Time.timeScale, 0.0001f)));
    }
}
