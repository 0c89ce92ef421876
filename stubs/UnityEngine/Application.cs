// Stand-in for UnityEngine.Application (+ RuntimePlatform, NetworkReachability): fixed app facts; persistentDataPath from
// UNITY_PERSISTENT_DATA_PATH or <current directory>/PersistentData.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// These are constants here (playing, not the editor, Android, reachable over LAN), whereas
        /// Unity reports the real editor state, platform and network reachability.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0.0";
        public static string identifier => "com.example.fishidle";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
