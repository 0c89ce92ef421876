/*
 * Provides static wrappers over UnityEngine.Debug logging, grouped by severity. Because of the
 * Conditional attributes, the compiler drops a call unless the calling code defines at least one
 * listed symbol. Info calls remain only in the editor, in development builds or with DLLOG_I.
 * Warning calls also remain with DLLOG_W. Error and exception calls also remain in iOS, Android
 * and WebGL builds. The arguments of a dropped call are not evaluated.
 */
using System;
using UnityEngine;
using System.Diagnostics;

namespace DORLABEX.Logging
{
	///<summary>
	/// Log
	///</summary>
	public static class Log
	{
		/// <summary>
		/// Returns LogLevel.NONE in every build; none of the methods here read it.
		/// </summary>
		public static LogLevel logLevel
        {
            get { return LogLevel.NONE; }
        }

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Info (object message)
		{
			UnityEngine.Debug.Log (message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Info (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.Log (message, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void InfoFormat (string format, params object[] args)
		{
			// format and args go straight to Debug.LogFormat, so a format with more placeholders
			// than args throws a FormatException at the call.
			UnityEngine.Debug.LogFormat (format, args);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Warning (object message)
		{
			UnityEngine.Debug.LogWarning (message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Warning (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogWarning (message, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void WarningFormat (string format, params object[] args)
		{
			UnityEngine.Debug.LogWarningFormat (format, args);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Exception (Exception exception)
		{
			// Passes the exception object rather than text, so the Unity console entry carries its
			// stack trace.
			UnityEngine.Debug.LogException (exception);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Exception (Exception exception, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogException (exception, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Error (object message)
		{
			UnityEngine.Debug.LogError (message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Error (object message, UnityEngine.Object context)
		{
			// The context object is passed through so that clicking the console entry selects that
			// object in the editor.
			UnityEngine.Debug.LogError (message, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void ErrorFormat (string format, params object[] args)
		{
			UnityEngine.Debug.LogErrorFormat (format, args);
		}
	}
}
