/*
 * Fills a TextMeshPro or TextMeshProUGUI text with a localized format string plus argument values.
 * TextFormate looks up the I2 key through I2 Localization and formats the values into the
 * translation. When no translation is found it falls back to tmpFmt, or else to the key itself.
 * The values are kept in FormateValues so that Start and every OnLanguageChanged event can
 * reformat in the new language. Text components are found lazily, first on this object and then in
 * its children.
 */
using System;
using DL.UnityExtensions;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace FishIdle
{
    public class I2FormatText : MonoBehaviour
    {
        /// <summary>
        /// Makes Inited run its lookups only once; after that a missing component stays null even
        /// if one is added later.
        /// </summary>
        private bool isInited = false;
        private TextMeshProUGUI _textMeshProUGUI;
        private TextMeshPro _textMeshPro;
        /// <summary>
        /// Values from the last TextFormate call, also settable in the Inspector; they are
        /// reapplied whenever the language changes.
        /// </summary>
        public string[] FormateValues;
        public string I2_key = "";
        /// <summary>
        /// Fallback format string, used when I2_key is empty or has no translation.
        /// </summary>
        [Multiline(2)] public string tmpFmt;

        /// <summary>
        /// Swaps this component for an I2Label on the same object; DestroyImmediate removes this
        /// one at once rather than at the end of the frame.
        /// </summary>
        private void Btn_I2Lable()
        {
            transform.GetOrAddComponent<I2Label>();
            DestroyImmediate(this);
        }

        private void Start()
        {
            // Formats only when values exist; with none, the text keeps whatever it already shows.
            if (FormateValues != null && FormateValues.Length > 0)
            {
                OnLanguageChanged();
            }
        }

        private void Btn_I2Formate()
        {
        }

        private TextMeshProUGUI textMeshUGUI
        {
            get
            {
                if (!isInited)
                {
                    Inited();
                }

                return _textMeshProUGUI;
            }
        }

        private TextMeshPro textMesh
        {
            get
            {
                if (!isInited)
                {
                    Inited();
                }

                return _textMeshPro;
            }
        }

        public string text
        {
            get
            {
                //优先使用proUGUI实例
                if (null != textMeshUGUI)
                {
                    return textMeshUGUI.text;
                }

                if (null != textMesh)
                {
                    return textMesh.text;
                }

                return "";
            }
            // Writes go to both components when both were found, whereas reads use only one.
            set
            {
                if (null != textMeshUGUI)
                {
                    textMeshUGUI.text = value;
                }

                if (null != textMesh)
                {
                    textMesh.text = value;
                }
            }
        }


        private void Awake()
        {
            // The lookup happens here so that the text property works before Start.
            Inited();
            GlobalEvent.OnLanguageChanged.Add(OnLanguageChanged);
        }

        private void CopyText()
        {
            Inited();
            // Copies the currently displayed text into tmpFmt so that it can serve as the fallback
            // format.
            tmpFmt = text;
        }

        private void Inited()
        {
            if (isInited)
            {
                return;
            }

            isInited = true;
            _textMeshProUGUI = GetComponent<TextMeshProUGUI>();
            if (null == _textMeshProUGUI)
            {
                _textMeshProUGUI = GetComponentInChildren<TextMeshProUGUI>();
            }

            _textMeshPro = GetComponent<TextMeshPro>();
            if (null == _textMeshPro)
            {
                _textMeshPro = GetComponentInChildren<TextMeshPro>();
            }
        }

        private void OnDestroy()
        {
            GlobalEvent.OnLanguageChanged.Remove(OnLanguageChanged);
        }


        private void OnLanguageChanged()
        {
            // The trimmed key is written back to the field, so stray spaces in the Inspector key
            // are removed for good.
            I2_key = I2_key.Trim();
            if (string.IsNullOrEmpty(I2_key))
            {
                return;
            }

            if (FormateValues != null && FormateValues.Length > 0)
            {
                TextFormate(FormateValues);
            }
        }

        /// <summary>
        /// Virtual so that I2FormatTextPro can change how the translation is combined with the
        /// values.
        /// </summary>
        public virtual void TextFormate(params string[] value)
        {
            FormateValues = value;
            I2_key = I2_key.Trim();
            if (!string.IsNullOrEmpty(I2_key) && LocalizationManager.TryGetTranslation(I2_key, out var translation))
            {
                // Only one to four values are formatted into the translation; any other count,
                // including zero, leaves the text unchanged. For example, translation "Lv {0}"
                // with values ["5"] gives "Lv 5".
                if (value.Length == 1)
                {
                    text = string.Format(translation, value[0]);
                }
                else if (value.Length == 2)
                {
                    text = string.Format(translation, value[0], value[1]);
                }
                else if (value.Length == 3)
                {
                    text = string.Format(translation, value[0], value[1], value[2]);
                }
                else if (value.Length == 4)
                {
                    text = string.Format(translation, value[0], value[1], value[2], value[3]);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(tmpFmt))
                {
                    // The whole array becomes the params argument list, so tmpFmt "{0}/{1}" with
                    // ["3","10"] gives "3/10".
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
