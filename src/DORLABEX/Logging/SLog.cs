/*
 * Static logging entry points whose calls the compiler keeps or strips per build. Each method
 * carries Conditional attributes, so a call, and the evaluation of its arguments, exists only when
 * the calling build defines one of the listed symbols. Trace, Info, the Color family and Warning
 * share the symbols UNITY_EDITOR, DLLOG_I and DEVELOPMENT_BUILD, and Warning also accepts DLLOG_W.
 * Error and Exception key on editor, iOS, Android, WebGL and development builds, and pass a tag
 * and the payload on to TLog. GetScriptTag builds that tag from the caller's file path, which the
 * compiler supplies.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DORLABEX.Logging
{
	/// <summary>
	/// Every member is static and the only field is the separator array read by GetScriptTag, so
	/// callers need no setup and no particular call order.
	/// </summary>
	public static class SLog
	{
		/// <summary>
		/// Several Conditional attributes combine as OR and are tested when the calling code
		/// compiles, not when SLog compiles, so the caller's defines decide whether a call
		/// survives; the attribute also requires every such method to keep returning void.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Trace([CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// When omitted, the compiler fills callerMemberName with the calling member's name and
		/// callerFilename with the full source path of the calling file; passing either explicitly
		/// overrides that value.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void TraceWithArg(object message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// callerFilename is an ordinary optional string, so Info(msg, "red") binds here with "red"
		/// as the file path rather than to the string-color overload, because C# prefers a
		/// candidate whose parameters all receive arguments over one that needs a default.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// The same binding rule applies with a context: Info(msg, ctx, "red") resolves to this
		/// overload, not to the one taking a context and a string color.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// Each color name comes as a pair of overloads, one taking a UnityEngine.Object context
		/// and one without, all gated by the same three symbols as Info.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorBlue(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorBlue(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorBrown(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorBrown(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorCyan(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorCyan(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorDarkBlue(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorDarkBlue(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorGreen(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorGreen(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorGrey(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorGrey(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorLightBlue(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorLightBlue(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorLime(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorLime(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorMagenta(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorMagenta(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorMaroon(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorMaroon(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorNavy(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorNavy(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorOlive(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorOlive(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorOrange(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorOrange(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorPurple(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorPurple(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorRed(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorRed(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorSilver(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorSilver(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorTeal(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorTeal(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorYellow(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void ColorYellow(object message, [CallerFilePath] string callerFilename = "")
		{
		}

		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, string color, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, UnityEngine.Color color, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, UnityEngine.Object context, string color, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DEVELOPMENT_BUILD")]
		public static void Info(object message, UnityEngine.Object context, UnityEngine.Color color, [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// Defining only DLLOG_W keeps Warning calls while Trace, Info and the color calls stay
		/// stripped; DLLOG_I keeps both groups.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DLLOG_W"), Conditional("DEVELOPMENT_BUILD")]
		public static void Warning(object message, [CallerFilePath] string callerFilename = "")
		{
		}
		[Conditional("UNITY_EDITOR"), Conditional("DLLOG_I"), Conditional("DLLOG_W"), Conditional("DEVELOPMENT_BUILD")]
		public static void Warning(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
		}

		/// <summary>
		/// These stay on every iOS, Android and WebGL build even without DEVELOPMENT_BUILD, while
		/// DLLOG_I or DLLOG_W alone do not keep them on other platforms.
		/// </summary>
		[Conditional("UNITY_EDITOR"), Conditional("UNITY_IOS"), Conditional("UNITY_ANDROID"), Conditional("UNITY_WEBGL"), Conditional("DEVELOPMENT_BUILD")]
		public static void Error(object message, [CallerFilePath] string callerFilename = "")
		{
			// The tag comes from the compile-time path of the calling file, so a call from
			// .../Assets/Scripts/Player.cs tags the message as Player; the message itself is
			// passed on as received.
			TLog.Error(GetScriptTag(callerFilename), message);
		}
		[Conditional("UNITY_EDITOR"), Conditional("UNITY_IOS"), Conditional("UNITY_ANDROID"), Conditional("UNITY_WEBGL"), Conditional("DEVELOPMENT_BUILD")]
		public static void Error(object message, UnityEngine.Object context, [CallerFilePath] string callerFilename = "")
		{
			TLog.Error(GetScriptTag(callerFilename), message, context);
		}

		[Conditional("UNITY_EDITOR"), Conditional("UNITY_IOS"), Conditional("UNITY_ANDROID"), Conditional("UNITY_WEBGL"), Conditional("DEVELOPMENT_BUILD")]
		public static void Exception(System.Exception exception, [CallerFilePath] string callerFilename = "")
		{
			// Only the file tag is derived here; the exception object is forwarded as is, not
			// reduced to its message.
			TLog.Exception(GetScriptTag(callerFilename), exception);
		}

		//-----------------------------------------------------
		private static string GetScriptTag(string filename)
		{
			// A null or empty path skips all parsing and falls through to the final return of
			// string.Empty.
			if(!string.IsNullOrEmpty(filename))
			{
				// Both separators are searched, so Windows-style paths such as C:\Proj\A.cs and
				// Unix-style paths such as /proj/A.cs reduce the same way.
				int slashIdx = filename.LastIndexOfAny(SEPERATORS);

				// The test is greater than zero, so a path whose only separator is its first
				// character, such as /A.cs, is returned whole with slash and extension, as is a
				// bare name with no separator (index -1).
				if(slashIdx > 0)
				{
					// Takes everything after the last separator: for C:\Proj\Player.cs the index
					// is 7 and the tail is Player.cs.
					string scriptTag = filename.Substring(slashIdx + 1);
					// Drops the last three characters without checking what they are, which
					// removes a .cs extension: Player.cs (9 characters) becomes Player (6); a tail
					// of three characters or fewer, such as .cs, is kept whole.
					if(scriptTag.Length > 3) scriptTag = scriptTag.Substring(0, scriptTag.Length - 3);
					return scriptTag;
				}
				else
					return filename;
			}

			return string.Empty;
		}

		/// <summary>
		/// Read by every GetScriptTag call; LastIndexOfAny returns the position of whichever of the
		/// two characters occurs last in the path.
		/// </summary>
		private static readonly char[] SEPERATORS = { '/', '\\' };
	}
}
