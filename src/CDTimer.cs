/*
 * Counts down to an end moment and writes the remaining time into a main TextMeshPro label and up
 * to two optional ones. SetDateTime or SetSeconds stores the end moment and callback, and ReStart
 * turns them into a remaining span and starts the CutDown coroutine, which ticks once a second,
 * redraws through SetText and reports through secondCB. Language changes redraw from the stored
 * end moment, and when useNatureTime is set, focus events restart the countdown from it. Getformat
 * turns type into a TimeSpan format string.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DORLABEX.Util;
using FishIdle;
using TMPro;
using UnityEngine.Serialization;

/// <summary>
/// CDTimer 倒计时组件
/// </summary>
public class CDTimer : MonoBehaviour
{
    /// <summary>
    /// 0，23:59:59时间格式：注意 这个作用就是转换格式 不再是一定要以秒为单位的时间
    /// </summary>
    public enum TimerType
    {
        /// <summary>
        /// 以天为单位
        /// </summary>
        t_c,
        /// <summary>
        /// Map to the standard TimeSpan general short and general long formats.
        /// </summary>
        t_g,
        t_G,
        /// <summary>
        /// 以小时为单位
        /// </summary>
        t_hh_mm_ss,
        /// <summary>
        /// 以小时与分钟为单位
        /// </summary>
        t_hh_mm,
        /// <summary>
        /// 分钟后添加min单位
        /// </summary>
        t_m_min,
        /// <summary>
        /// 秒钟后添加second单位
        /// </summary>
        t_s_second,
        /// <summary>
        /// 分\秒
        /// </summary>
        t_mm_ss,
        None,
    }

    /// <summary>
    /// 时间
    /// </summary>
    public string format = "";
    public string format_Ex = "";
    public string format_Ex2 = "";

    public TimerType type = TimerType.None;
    public TMPro.TextMeshProUGUI text;
    public TMPro.TextMeshProUGUI text_Ex;
    public TMPro.TextMeshProUGUI text_Ex2;

    /// <summary>
    /// Receives each rendered time string before any format wrapping.
    /// </summary>
    public Action<string> syncText;
    
    private Coroutine cd;
    /// <summary>
    /// Called with the remaining seconds when a countdown starts, after each later one-second tick,
    /// and with 0 at the end; the first aligned decrement only redraws.
    /// </summary>
    public System.Action<double> secondCB;
    
    private DateTime endDateTime;

    private Action endCb;
    public bool useNatureTime = false;
    private void Awake()
    {
        GlobalEvent.OnLanguageChanged.Add(HandleLangeuiChange,1000);
        GlobalEvent.OnApplicationFocusEvent.Add(OnAppResumed,1000);
    }

    private void OnDestroy()
    {
        GlobalEvent.OnLanguageChanged.Remove(HandleLangeuiChange);
        GlobalEvent.OnApplicationFocusEvent.Remove(OnAppResumed);
    }

    private void HandleLangeuiChange()
    {
        // Redraws with the remaining time clamped at zero after passing 0.5 to
        // CoroutineManager.Invoke, without touching the running coroutine.
        CoroutineManager.Invoke(() =>
        {
            TimeSpan span = endDateTime - TimeUtil.Now();
            if (span.TotalSeconds < 0)
            {
                span = new TimeSpan();
            }
            
            SetText(span.ToString(Getformat()));
        }, 0.5f);
    }

    private void ReStart()
    {
        var now = TimeUtil.Now();
        // An end moment already passed shows zero and drops the callback, so it is not fired for a
        // countdown that had expired.
        if (now > endDateTime)
        {
            SetTimeSpan( new TimeSpan(0,0,0),null);
        }
        else
        {
            TimeSpan span = endDateTime - now;
            SetTimeSpan( span, endCb);
        }
    }
    private void OnAppResumed(bool isR)
    {
        // Only natural-time timers resync on focus events; the flag's value is ignored, and the
        // 0.05 s delayed call ignores time scale.
        if (useNatureTime)
        {
            DOVirtual.DelayedCall(0.05f,(()=>
            {
                ReStart();
            }),true);
        }
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="dateTime">结束时间</param>
    /// <param name="cb">回调，结束的回调</param>
    public void SetDateTime(DateTime dateTime, System.Action cb)
    {
        endDateTime = dateTime;
        endCb = cb;
        ReStart();
    }

    public void SetSeconds(double seconds, System.Action cb)
    {
        endDateTime = TimeUtil.Now().AddSeconds(seconds);
        endCb = cb;
        ReStart();
    }

    private void SetTimeSpan(TimeSpan span, Action cb)
    {
        if (cd != null) StopCoroutine(cd);
        cd = StartCoroutine(CutDown(span, cb));
    }

    private IEnumerator CutDown(TimeSpan span, System.Action cb)
    {
        var oneWait = new WaitForSeconds(1);
        var oneSpan = new TimeSpan(0, 0, 1);
        secondCB?.Invoke(span.TotalSeconds);
        SetText(span.ToString(Getformat()));
        if (span.TotalSeconds <= 0)
        {
            yield break;
        }

        // With time left, the first wait is the current millisecond fraction (at 12:00:00.300 that
        // is 0.3 s) and one second is taken off after it; every later tick is a fixed one-second
        // wait.
        DateTime now = DateTime.Now;
        int ms = now.Millisecond;

        yield return new WaitForSeconds((float)ms / 1000f);

        span = span.Subtract(oneSpan);
        SetText(span.ToString(Getformat()));
        while (true)
        {

            yield return oneWait;
            span = span.Subtract(oneSpan);
            // When a tick reaches zero or below, zero is shown before the end callback and
            // secondCB(0) run, then the coroutine ends.
            if (span.TotalSeconds <= 0)
            {
                span = new TimeSpan();
                SetText(span.ToString(Getformat()));
                cb?.Invoke();
                secondCB?.Invoke(0);
                break;
            }

            SetText(span.ToString(Getformat()));
            secondCB?.Invoke(span.TotalSeconds);
        }
    }

    private void SetText(string timer)
    {
        // An empty format shows the raw string, otherwise the string fills {0} of the format; each
        // extra label is optional and has its own format.
        if (string.IsNullOrEmpty(format))
        {
            text.text = timer;
        }
        else
        {
            text.text = string.Format(format, timer);
        }

        if (null != text_Ex)
        {
            if (string.IsNullOrEmpty(format_Ex))
            {
                text_Ex.text = timer;
            }
            else
            {
                text_Ex.text = string.Format(format_Ex, timer);
            }
        }

        if (null != text_Ex2)
        {
            if (string.IsNullOrEmpty(format_Ex2))
            {
                text_Ex2.text = timer;
            }
            else
            {
                text_Ex2.text = string.Format(format_Ex2, timer);
            }
        }

        syncText?.Invoke(timer);
    }

    private string Getformat()
    {
        switch (this.type)
        {
            case CDTimer.TimerType.t_c:
                return "c";
            case CDTimer.TimerType.t_g:
                return "g";
            case CDTimer.TimerType.t_G:
                return "G";
            // Hour fields show only the hours component, so 26 h 5 min renders as 02:05:00 and
            // 3725 s as 01:02:05.
            case CDTimer.TimerType.t_hh_mm_ss:
                return "hh\\:mm\\:ss";
            case CDTimer.TimerType.t_hh_mm:
                return "hh\\:mm";
            // Shows the minutes component with a literal suffix: 125 s gives "2 min.".
            case CDTimer.TimerType.t_m_min:
                return "%m' min.'";
            case CDTimer.TimerType.t_s_second:
                return "%s' second.'";
            case CDTimer.TimerType.t_mm_ss:
                return "mm\\:ss";
            // An empty format makes TimeSpan.ToString use the constant "c" format.
            case CDTimer.TimerType.None:
                return "";
        }
        
        
        return "";
    }
    
}
