// Stand-in for MoreMountains' Nice Vibrations (haptics): there is no device, so Haptic does nothing.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false, bool alsoRumble = false,
            MonoBehaviour coroutineSupport = null, int controllerID = -1) { }
    }
}
