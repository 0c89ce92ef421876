using DL.SimpleJSON;
using MelravanSdk;

namespace DL.MelravanAdapter
{
    /// <summary>The game's analytics events, handed to the Melravan SDK as name and JSON payload.</summary>
    public static class MelravanAnalysis
    {
        public static void Event(string name, JSONObject data)
        {
            MelravanSdkClient.Track(name, data?.ToString());
        }
    }
}
