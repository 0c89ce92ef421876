/*
 * Shows a countdown on a TextMeshProUGUI. SetTime starts a coroutine through CoroutineManager that
 * formats the remaining TimeSpan with the format picked by timerType. After a wait of under a
 * second taken from the clock's milliseconds, it subtracts one second per second until zero.
 * Starting a new countdown stops the previous one. Subclasses redirect output by overriding Bind
 * and SetText.
 */
using System;
using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class TimerLable : MonoBase
    {
        public enum TimerType
        {
            t_c,
            t_g,
            t_G,
            t_hh_mm_ss,//默认
            t_hh_mm,
            t_m_min,
            t_s_second,
            t_mm_ss,
            None
        }

        public TextMeshProUGUI text;
        public TimerType timerType = TimerType.t_hh_mm_ss;

        protected override void Awake()
        {
            base.Awake();
            Bind();
        }

        protected virtual void Bind()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Handle of the running countdown; it is stopped before a new one starts.
        /// </summary>
        private Coroutine cd;

        /// <summary>
        /// Maps timerType to a TimeSpan format string. None and unknown values give "", which
        /// TimeSpan.ToString treats as the constant "c" format.
        /// </summary>
        private string Getformat()
        {
            switch (timerType)
            {
                case TimerType.t_c:
                    return "c";
                case TimerType.t_g:
                    return "g";
                case TimerType.t_G:
                    return "G";
                case TimerType.t_hh_mm_ss:
                    // Colons are escaped. hh and mm are only the hour and minute components, so
                    // days are not shown: 1 day 2 h 3 min 4 s prints 02:03:04.
                    return "hh\\:mm\\:ss";
                case TimerType.t_hh_mm:
                    return "hh\\:mm";
                case TimerType.t_m_min:
                    // %m gives the minute component alone, so 125 seconds prints "2 min.".
                    return "%m' min.'";
                case TimerType.t_s_second:
                    return "%s' second.'";
                case TimerType.t_mm_ss:
                    return "mm\\:ss";
                case TimerType.None:
                    return "";
                default:
                    return "";
            }
        }

        public void SetTime(float f)
        {
            // With the default format, 3725 seconds becomes 01:02:05.
            var span = TimeSpan.FromSeconds(f);
            SetTime(span);
        }

        public void SetTime(TimeSpan span)
        {
            if (cd != null)
            {
                // The coroutine runs on CoroutineManager rather than on this behaviour, so it is
                // stopped explicitly here.
                CoroutineManager.StopCoroutine(cd);
            }

            cd = CoroutineManager.DoCoroutine(CutDown(span));
        }

        private IEnumerator CutDown(TimeSpan span)
        {
            var oneWait = new WaitForSeconds(1);
            var oneSpan = new TimeSpan(0, 0, 1);
            // Shows the full span first; a zero or negative span stops here with that value
            // displayed.
            SetText(span.ToString(Getformat()));
            if (span.TotalSeconds <= 0)
            {
                yield break;
            }

            var now = DateTime.Now;
            var ms = now.Millisecond;
            // Waits the current millisecond count as a fraction of a second before the first
            // decrement, e.g. 0.3 s when the clock reads .300. The later ticks are one second
            // apart.
            yield return new WaitForSeconds(ms / 1000f);
            // Unity's overloaded == reports a destroyed object as null, so the coroutine ends once
            // the label is destroyed.
            if (this == null)
            {
                yield break;
            }

            span = span.Subtract(oneSpan);
            SetText(span.ToString(Getformat()));
            while (true)
            {
                yield return oneWait;
                if (this == null)
                {
                    cd = null;
                    yield break;
                }

                span = span.Subtract(oneSpan);
                // At zero or below, the span is clamped to zero and shown. For example, a 2 s span
                // shows 00:00:02, then 00:00:01, then 00:00:00 and ends.
                if (span.TotalSeconds <= 0)
                {
                    span = default;
                    SetText(span.ToString(Getformat()));
                    cd = null;
                    yield break;
                }

                SetText(span.ToString(Getformat()));
            }
        }

        /// <summary>
        /// Subclasses override this to send the output elsewhere; this version writes to the bound
        /// text.
        /// </summary>
        protected virtual void SetText(string t)
        {
            text.text = t;
        }
    }
}
