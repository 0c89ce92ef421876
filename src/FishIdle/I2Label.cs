/*
 * Shows the localized string for I2_key on a TextMeshPro or TextMeshProUGUI text, or the plain
 * label when no key is set. Awake finds the text components, applies the text and subscribes to
 * OnLanguageChanged. On a language change, a missing translation falls back to label or to the
 * key. ApplayI2Lable, used at startup and by SetLable, instead marks a missing translation with a
 * red message after 0.1 s. The pending delayCall tween is killed whenever a newer key or label is
 * applied.
 */
using DG.Tweening;
using DL.UnityExtensions;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace FishIdle
{
    public class I2Label: MonoBehaviour
    {
        private bool isInited = false;
        private TextMeshProUGUI _textMeshProUGUI;
        private TextMeshPro _textMeshPro;
        /// <summary>
        /// Pending DOTween delayed call that may overwrite the text later.
        /// </summary>
        private Tween delayCall;

        private void Btn_I2Lable()
        {
        }

        /// <summary>
        /// Swaps this component for an I2FormatText on the same object, removing this one
        /// immediately.
        /// </summary>
        private void Btn_I2Format()
        {
            transform.GetOrAddComponent<I2FormatText>();
            DestroyImmediate(this);
        }

        [SerializeField] private string I2_key = "";
        /// <summary>
        /// Text shown when I2_key is empty; also the fallback when a translation is missing during
        /// a language change.
        /// </summary>
        [SerializeField] private string label = "测试";

        /// <summary>
        /// Returns this so calls can be chained. The pending missing-translation message is killed
        /// first so that it cannot replace the new text. An empty key leaves the old text in place,
        /// because OnLanguageChanged skips empty keys.
        /// </summary>
        public I2Label SetKey(string key)
        {
            I2_key = key;
            if (delayCall != null)
            {
                delayCall.Kill();
                delayCall = null;
            }

            OnLanguageChanged();
            return this;
        }

        /// <summary>
        /// Goes through ApplayI2Lable. With an empty key the new label is shown directly; with a
        /// key, the translation wins and label appears only in the missing-translation message.
        /// </summary>
        public I2Label SetLable(string l)
        {
            label = l;
            ApplayI2Lable();
            return this;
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
            // Writes go to both components when both were found, unlike the getter.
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

        private void CopyText()
        {
            // Copies the displayed text into label, making it the fallback.
            label = text;
        }

        private void ApplayI2Lable()
        {
            I2_key = I2_key.Trim();
            if (delayCall != null)
            {
                // Stops a call still pending from an earlier application so it cannot overwrite
                // the text set below.
                delayCall.Kill();
            }

            if (!string.IsNullOrEmpty(I2_key))
            {
                // TryGetTranslation below overwrites this on success. On failure, the text set
                // here stays visible for 0.1 s until the delayed call replaces it.
                text = I2.Loc.LocalizationManager.GetTranslation(I2_key);
                var issccess = LocalizationManager.TryGetTranslation(I2_key, out string lableTranslation);
                if (issccess)
                {
                    text = lableTranslation;
                }
                else
                {
                    // After 0.1 s, and only if the object is still active, the text becomes a red
                    // marker showing label and key; an inactive object keeps its current text.
                    delayCall = DOVirtual.DelayedCall(0.1f, () =>
                    {
                        if (null != gameObject && gameObject.activeSelf)
                        {
                            text = $"<color=#f00f>本地化缺失 {label}</color> {I2_key}";
                        }

                        delayCall = null;
                    });
                }
            }
            else
            {
                text = label;
                // A delay that does nothing except clear delayCall when it ends.
                delayCall = DOVirtual.DelayedCall(0.1f, () =>
                {
                    delayCall = null;
                });
            }
        }

        private void Awake()
        {
            Inited();
            // Applies the text before subscribing. The first display therefore uses the red
            // missing-translation marker, while later language changes use the label fallback.
            ApplayI2Lable();
            GlobalEvent.OnLanguageChanged.Add(OnLanguageChanged);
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
            // An empty key leaves the text untouched. Trimming happens after this check, so a key
            // made only of spaces passes it and is looked up as an empty string.
            if (!string.IsNullOrEmpty(I2_key))
            {
                I2_key = I2_key.Trim();
                var issuccess = LocalizationManager.TryGetTranslation(I2_key, out string lableTranslation);
                if (issuccess)
                {
                    text = lableTranslation;
                }
                else
                {
                    // Fallback order on a missing translation: label if set, otherwise the raw
                    // key.
                    if (string.IsNullOrEmpty(label))
                    {
                        text = I2_key;
                    }
                    else
                    {
                        text = label;
                    }
                }
            }
        }

        /// <summary>
        /// Static lookup that needs no instance. The success flag is ignored, so on failure the
        /// result is whatever TryGetTranslation leaves in its out value.
        /// </summary>
        public static string GetLabel(string I2_key)
        {
            I2_key = I2_key.Trim();
            var issuccess = LocalizationManager.TryGetTranslation(I2_key, out string lableTranslation);
            return lableTranslation;
        }
    }
}
