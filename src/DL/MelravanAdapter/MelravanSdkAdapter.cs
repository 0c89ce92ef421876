using MelravanSdk;

namespace DL.MelravanAdapter
{
    /// <summary>What the game reads of the Melravan SDK's state.</summary>
    public static class MelravanSdkAdapter
    {
        public static string deviceID => MelravanSdkClient.DeviceId;

        public static bool initialized => MelravanSdkClient.Initialized;

        public static bool IsAbTestInited => MelravanSdkClient.AbTestInitialized;
    }
}
