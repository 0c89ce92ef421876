/*
 * Variant of I2FormatText that does not use the translation as the format string. Instead, the
 * translation becomes argument {0} of FormatePro and the values follow as {1} onward. The fallback
 * used when no translation is found is the same as in the base class.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace FishIdle
{
    public class I2FormatTextPro : I2FormatText
    {
        /// <summary>
        /// With the default "{0}{1}", translation "Level " and values ["5"] give "Level 5". Extra
        /// values appear only if this string contains {2} and above.
        /// </summary>
        public string FormatePro = "{0}{1}";

        public override void TextFormate(params string[] value)
        {
            FormateValues = value;
            I2_key = I2_key.Trim();
            if (!string.IsNullOrEmpty(I2_key) && LocalizationManager.TryGetTranslation(I2_key, out var translation))
            {
                // As in the base class, only one to four values are handled; any other count
                // leaves the text unchanged.
                if (value.Length == 1)
                {
                    text = string.Format(FormatePro, translation, value[0]);
                }
                else if (value.Length == 2)
                {
                    text = string.Format(FormatePro, translation, value[0], value[1]);
                }
                else if (value.Length == 3)
                {
                    text = string.Format(FormatePro, translation, value[0], value[1], value[2]);
                }
                else if (value.Length == 4)
                {
                    text = string.Format(FormatePro, translation, value[0], value[1], value[2], value[3]);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(tmpFmt))
                {
                    text = string.Format(tmpFmt, value);
                }
                else
                {
                    text = string.Format("{0} {1}", I2_key, value);
                }
            }
        }
    }
}
