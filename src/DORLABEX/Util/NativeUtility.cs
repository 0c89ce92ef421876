/*
 * Static wrappers over AndroidHelper for toasts and alerts, plus a keychain read that returns an
 * empty string.
 */
using DORLABEX.Native;

namespace DORLABEX.Util
{
    public static class NativeUtility
    {
        /// <summary>
        /// The Conditional attributes remove calls to this method unless UNITY_EDITOR or
        /// DEVELOPMENT_BUILD is defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        public static void MakeToast(string message,float duration)
        {
            AndroidHelper.MakeToast(message);
        }

        public static string ReadKeychain(string name)
        {
            return string.Empty;
        }

        public static void Alert(string title, string message)
        {
            AndroidHelper.Alert(title, message);
        }
    }
}
