// Stand-in for the Melravan analytics SDK: reports itself initialised (A/B test included) at once (a host may hold that back),
// keeps every tracked event in memory and logs it; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace MelravanSdk
{
    public static class MelravanSdkClient
    {
        /// <summary>Every event tracked so far: its name and its JSON payload.</summary>
        public static readonly List<(string name, string payload)> Events = new List<(string name, string payload)>();

        public static bool Initialized { get; set; } = true;
        public static bool AbTestInitialized { get; set; } = true;
        public static string DeviceId => "stand-in-device-id";

        public static void Track(string name, string payloadJson)
        {
            Events.Add((name, payloadJson));
            Debug.Log($"[Melravan] {name} {payloadJson}");
        }
    }
}
