// Stand-in for UnityEngine.Debug: logs to standard output as "[Log] msg", "[Warning] msg", "[Error] msg", "[Exception] type: msg".
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        private static void Write(string level, object message) => Console.WriteLine($"[{level}] {message ?? "Null"}");

        public static void Log(object message) => Write("Log", message);
        /// <summary>
        /// The context is ignored here; the Unity Editor uses it to highlight the object.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogFormat(string format, params object[] args) => Write("Log", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args));
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args));
        public static void LogException(Exception exception)
        {
            var frames = (exception.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_"));
            Console.WriteLine($"[Exception] {exception.GetType().Name}: {exception.Message}\n{string.Join("\n", frames)}".TrimEnd());
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write("Error", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Error", "Assertion failed: " + message); }
        /// <summary>
        /// The DrawLine and DrawRay overloads do nothing in this stub; Unity draws them in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
