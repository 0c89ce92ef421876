/*
 * Adds a severity prefix and a #tag# marker to messages and forwards them to Log. The Error
 * overloads, ErrorFormat and Exception build text from GetLogPrefix, the tag and the message, then
 * hand it to the matching Log method. Exception puts the exception between a Begin line and an End
 * line. The same Conditional attributes as in Log remove calls at compile time unless a listed
 * symbol is defined where the caller is compiled.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DORLABEX.Logging
{
	///<summary>
	/// Log工具
	///</summary>
	public static class TLog
	{
		public static string TAG_COLOR_WARNING = "#EAA700";
		public static string TAG_COLOR_ERROR = "#FF0000";
		public static string TAG_COLOR_TRACE = "#00FF00";

		/// <summary>
		/// These are type codes that GetLogPrefix maps to prefix text; any code outside 0 to 4 gets
		/// an empty prefix.
		/// </summary>
		public const int LOG_TYPE_INFO = 0;
		public const int LOG_TYPE_TRACE = 1;
		public const int LOG_TYPE_WARNING = 2;
		public const int LOG_TYPE_ERROR = 3;
		public const int LOG_TYPE_EXCEPTION = 4;

		/// <summary>
		/// When the caller leaves callerMemberName out, the compiler fills it with the name of the
		/// calling member.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Trace(string tag, [CallerMemberName] string callerMemberName = "")
		{
			string.Format("[TRACE@DORLABEX]#{0}# {1}", tag, callerMemberName);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void TraceWithArg(string tag, object message, [CallerMemberName] string callerMemberName = "")
		{
			string.Format(GetLogPrefix(LOG_TYPE_TRACE) + "#{0}# {1} {2}", tag, callerMemberName, message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Info(string tag, object message)
		{
			string.Format(GetLogPrefix(LOG_TYPE_INFO) + "#{0}# {1}", tag, message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Info(string tag, object message, UnityEngine.Object context)
		{
			string.Format(GetLogPrefix(LOG_TYPE_INFO) + "#{0}# {1}", tag, message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void InfoFormat(string tag, string format, params object[] args)
		{
			string.Format(GetLogPrefix(LOG_TYPE_INFO) + "#{0}# {1}", tag, format);
		}

		

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Warning(string tag, object message)
		{
			string.Format(GetLogPrefix(LOG_TYPE_WARNING) + "#{0}# {1}", tag, message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Warning(string tag, object message, UnityEngine.Object context)
		{
			string.Format(GetLogPrefix(LOG_TYPE_WARNING) + "#{0}# {1}", tag, message);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void WarningFormat(string tag, string format, params object[] args)
		{
			string.Format(GetLogPrefix(LOG_TYPE_WARNING) + "#{0}# {1}", tag, format);
		}

		/// <summary>
		/// 错误日志
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="message"></param>
		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Error(string tag, object message)
		{
			// The output looks like "[ERROR@DORLABEX]#Net# timeout" for tag "Net" and message
			// "timeout".
			Log.Error(string.Format(GetLogPrefix(LOG_TYPE_ERROR) + "#{0}# {1}", tag, message));
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Error(string tag, object message, UnityEngine.Object context)
		{
			// The context object goes unchanged to Log.Error, so the console entry stays linked to
			// it.
			Log.Error(string.Format(GetLogPrefix(LOG_TYPE_ERROR) + "#{0}# {1}", tag, message), context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void ErrorFormat(string tag, string format, params object[] args)
		{
			// Only tag and format are inserted here. For tag UI and format "{0} missing", the
			// result "[ERROR@DORLABEX]#UI# {0} missing" is formatted again with args by
			// Log.ErrorFormat. Any literal brace in the tag or the format must therefore already
			// be doubled.
			Log.ErrorFormat(string.Format(GetLogPrefix(LOG_TYPE_ERROR) + "#{0}# {1}", tag, format), args);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_IOS")]
		[Conditional("UNITY_ANDROID")]
		[Conditional("UNITY_WEBGL")]
		[Conditional("DEVELOPMENT_BUILD")]
		public static void Exception(string tag, Exception exception)
		{
			// The Begin and End lines carry the same tag, so they mark where the exception entry
			// starts and ends in the console.
			Log.ErrorFormat(GetLogPrefix(LOG_TYPE_EXCEPTION) + "#{0}# Begin |--->", tag);
			Log.Exception(exception);
			Log.ErrorFormat(GetLogPrefix(LOG_TYPE_EXCEPTION) + "#{0}# End <---|", tag);
		}

		/// <summary>
		/// Maps a LOG_TYPE_ code to its bracketed prefix; for example, 3 gives "[ERROR@DORLABEX]".
		/// </summary>
		private static string GetLogPrefix(int logType)
		{
			if (logType == LOG_TYPE_INFO)
			{
				return "[INFO@DORLABEX]";
			}
			else if (LOG_TYPE_TRACE == logType)
			{
				return "[TRACE@DORLABEX]";
			}
			else if (LOG_TYPE_WARNING == logType)
			{
				return "[WARNING@DORLABEX]";
			}
			else if (LOG_TYPE_ERROR == logType)
			{
				return "[ERROR@DORLABEX]";
			}
			else if (LOG_TYPE_EXCEPTION == logType)
			{
				return "[EXCEPTION@DORLABEX]";
			}

			// Unknown codes such as 5 or -1 fall through to an empty prefix, which leaves only the
			// #tag# part.
			return string.Empty;
		}
	}
}
