namespace DORLABEX.Native
{
	/// <summary>
	/// Every member is a fixed placeholder: no notch is reported (0), reads and SetPref return
	/// empty strings, and toasts and alerts do nothing.
	/// </summary>
	public static class iOSHelper
	{
		// 노치 있나 체크
		public static int IsNotchScreen() { return 0; }
		// 정보 얻기 (InfoPlist)
		public static string GetFromInfoPlist(string key) { return string.Empty; }
		// 토스트 띄우기
		public static void MakeToast(string message, float duration) { }
		// 키체인 읽기
		public static string ReadKeychain(string name) { return string.Empty; }
		// pref 읽기
		public static string GetPref(string key) { return string.Empty; }
		// pref 쓰기
		public static string SetPref(string key, string value) { return string.Empty; }
		// iOS 에서 돌아가는 알림창
		public static void Alert(string title, string message) { }
	}
}
