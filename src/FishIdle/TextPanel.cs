/*
 * Wraps one I2FormatText and forwards format arguments to it. If none is assigned, the first one
 * found in its children is used. The two former names keep older serialized references attached.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace FishIdle
{
    public class TextPanel : MonoBase
    {
        [FormerlySerializedAs("i2Text")] [FormerlySerializedAs("i2FormateText")] public I2FormatText i2FormatText;

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            // Only fills an empty reference, so repeated Init calls are harmless.
            if (null == i2FormatText)
            {
                i2FormatText = GetComponentInChildren<I2FormatText>();
            }
        }

        public void textFormate(params string[] value)
        {
            i2FormatText.TextFormate(value);
        }
    }
}
