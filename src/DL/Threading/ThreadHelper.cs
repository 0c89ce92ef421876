using System;
using System.Collections.Generic;
using UnityEngine;

namespace DL.Threading
{
    /// <summary>
    /// Runs actions on the main thread: queued from any thread, run in queue order by a hidden
    /// object's Update on the next frame. The object is made by the first call from the main
    /// thread, and again if it has been destroyed since.
    /// </summary>
    public static class ThreadHelper
    {
        private static readonly Queue<Action> _queue = new Queue<Action>();
        private static Runner _runner;

        public static void QueueOnMainThread(Action action)
        {
            lock (_queue) _queue.Enqueue(action);
            if (_runner == null)
            {
                var go = new GameObject("ThreadHelper");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<Runner>();
            }
        }

        private static void RunQueued()
        {
            Action[] actions;
            lock (_queue)
            {
                actions = _queue.ToArray();
                _queue.Clear();
            }
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                RunQueued();
            }
        }
    }
}
