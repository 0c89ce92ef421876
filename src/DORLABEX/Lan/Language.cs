/*
 * Looks up localized text through I2 Localization's LocalizationManager, and returns a settable
 * fallback string when the term is null or has no translation.
 */
using I2.Loc;
using System;

namespace DORLABEX.Lan
{
	/// <summary>
	/// 多语言
	/// </summary>
	public class Language
	{
		private static string FALLBACK = string.Empty;

		public static void SetFallbackLoc(string value)
		{
			FALLBACK = value;
		}

        /// <summary>
        /// 根据语言源表, 匹配多语言文本
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        public static string Translate(string term)
        {
			if(term != null)
            {
				string.Intern(term);
				// The term is trimmed before lookup, so " Title " and "Title" find the same entry;
				// Exists passes its term untrimmed.
				if (LocalizationManager.TryGetTranslation(term.Trim(), out string value, true, 0, true, false))
				{
					return value;
				}
			}
			return FALLBACK;
		}

		public static bool Exists(string term)
		{
			string translation = LocalizationManager.GetTranslation(term, true, 0, true);
			return translation != null;
		}
	}
}
