namespace DORLABEX.Native
{
	/// <summary>
	/// The Android twin of iOSHelper. There is no device here: toasts and alerts go to the log.
	/// </summary>
	public static class AndroidHelper
	{
		public static void MakeToast(string message) { UnityEngine.Debug.Log("[Toast] " + message); }
		public static void Alert(string title, string message) { UnityEngine.Debug.Log("[Alert] " + title + ": " + message); }
	}
}
