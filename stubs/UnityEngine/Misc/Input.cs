// Stand-in for UnityEngine.Input, KeyCode and QualitySettings: no device, so axes are 0 and there are no touches;
// a key is held only while the host holds it (EngineHost.HoldKey); the quality level is only stored.
namespace UnityEngine
{
    public enum KeyCode { None = 0, X = 120, LeftShift = 304, LeftControl = 306 }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static Vector3 mousePosition => Vector3.zero;
        internal static readonly System.Collections.Generic.HashSet<KeyCode> s_Held = new System.Collections.Generic.HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0;
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }
}
