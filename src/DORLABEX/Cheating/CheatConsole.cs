using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DORLABEX.Cheating
{
    /// <summary>
    /// The developer console: one console object at a time, whose CCUIBuilder the caller fills
    /// with its commands.
    /// </summary>
    public static class CheatConsole
    {
        /// <summary>
        /// The open console's builder; null (or destroyed) while no console is open.
        /// </summary>
        public static CCUIBuilder current { get; private set; }

        /// <summary>
        /// Opening again replaces the open console, so the controls read the current values.
        /// </summary>
        public static void OpenConsole(Action<CCUIBuilder> build)
        {
            CloseConsole();
            current = new GameObject("CheatConsole").AddComponent<CCUIBuilder>();
            build?.Invoke(current);
        }

        public static void CloseConsole()
        {
            if (current)
                Object.Destroy(current.gameObject);
            current = null;
        }

        public static void ToggleConsole(Action<CCUIBuilder> build)
        {
            if (current)
                CloseConsole();
            else
                OpenConsole(build);
        }
    }

    /// <summary>
    /// Key combos checked every frame: an action runs once when all of its keys become held.
    /// Listening again under the same name replaces the combo.
    /// </summary>
    public static class KeyboardMonitor
    {
        class Combo
        {
            public KeyCode[] keys;
            public Action action;
            public bool held;
        }

        static readonly Dictionary<string, Combo> _combos = new Dictionary<string, Combo>();
        static KeyboardMonitorRunner _runner;

        public static void Listen(string name, KeyCode[] keys, Action action)
        {
            _combos[name] = new Combo { keys = keys, action = action };
            if (!_runner)
                _runner = new GameObject("KeyboardMonitor").AddComponent<KeyboardMonitorRunner>();
        }

        internal static void Check()
        {
            foreach (var combo in new List<Combo>(_combos.Values))
            {
                bool held = combo.keys.Length > 0;
                foreach (var key in combo.keys)
                    held &= Input.GetKey(key);
                if (held && !combo.held)
                    combo.action?.Invoke();
                combo.held = held;
            }
        }
    }

    /// <summary>
    /// Drives KeyboardMonitor from the frame loop; made by the first Listen.
    /// </summary>
    public class KeyboardMonitorRunner : MonoBehaviour
    {
        void Update()
        {
            KeyboardMonitor.Check();
        }
    }
}
