/*
 * TimerLable variant that passes each formatted time string to an I2FormatText on the same object
 * as its single format value, instead of writing the text directly.
 */
namespace FishIdle
{
    public class TimerLabelTargetI2Format : TimerLable
    {
        public I2FormatText _i2FormatText;

        protected override void SetText(string t)
        {
            _i2FormatText.TextFormate(t);
        }

        protected override void Bind()
        {
            base.Bind();
            // Runs from the base Awake through Bind.
            _i2FormatText = GetComponent<I2FormatText>();
        }
    }
}
