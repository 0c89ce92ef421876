/*
 * A Toggle subclass that animates a switch-style control whenever its value changes. The progress
 * RectTransform's width tweens between an "on" and an "off" size, the two handlers cross-scale,
 * and their CanvasGroups cross-fade, all through DOTween with SetUpdate(true) so the tweens ignore
 * Time.timeScale. Outside play mode, or with an animation flag off, the end state is applied
 * directly. With disableWhenAnimation set, the component disables itself and tween completion
 * callbacks enable it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using System;
using UnityEngine.UI;
public class DLToggle : Toggle
{
    #region 元素

    [Header("移动")]
    [SerializeField]
    bool moveAnimation = true;
    [SerializeField]
    [Range(-200, 200)]
    float edgeDistance = 5;

    [Header("缩放")]
    [SerializeField]
    bool scaleAnimation = true;
    [SerializeField]
    [Range(0, 3)]
    float scaleFrom = 1.3f;
    [SerializeField]
    [Range(0, 3)]
    float scaleTo = 1;

    [Header("透明度")]
    [SerializeField]
    bool alphaAnimation = true;

    [Header("动画时长")]
    [SerializeField]
    [Range(0.1f, 1)]
    float animationTime = 0.4f;
    [Header("缓动")]
    [SerializeField]
    Ease ease = Ease.OutBack;

    [Header("动画时禁用交互")]
    [SerializeField]
    bool disableWhenAnimation;

    /// <summary>
    /// handlerHideAlpha defaults to 0, so fades run between 0 and 1.
    /// </summary>
    private float handlerHideAlpha;
    private float handlerShowAlpha = 1f;

    [SerializeField]
    private RectTransform progress;
    [SerializeField]
    private RectTransform handlerOn;
    [SerializeField]
    private RectTransform handlerOff;

    /// <summary>
    /// Each running tween is kept so the next value change can kill it first; scaleTween belongs to
    /// the single-target scale overload and scaleSeq to the two-handler one.
    /// </summary>
    private Tweener sizeTween;
    private Tweener scaleTween;
    private Sequence scaleSeq;

    #endregion
    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake, so OnValueChanged runs on every change of isOn, including changes
        // made from code.
        onValueChanged.AddListener(OnValueChanged);
    }
    /// <summary>
    /// OnValueChanged reads these three transforms without null checks, so they must be set here or
    /// in the inspector before the first value change.
    /// </summary>
    public void SetChild(RectTransform pro, RectTransform handler1, RectTransform handler2)
	{ 
        progress = pro;
        handlerOn = handler1;
        handlerOff = handler2; 
	}
    private void OnValueChanged(bool value)
    {
        // The isPlaying check means edit-mode changes never disable the component, since no tween
        // would run to enable it again.
        if (disableWhenAnimation && Application.isPlaying)
        {
            if (moveAnimation || scaleAnimation || alphaAnimation)
                enabled = false;
        }
        float width = GetComponent<RectTransform>().rect.width;
        // Example: toggle width 100, handler width 40, progress x 0 and edgeDistance 5 give on =
        // 20 - 0 + 5 = 25 and off = 100 - 20 - 0 - 5 = 75, so the bar is 25 wide when false and 75
        // when true.
        float on = handlerOn.rect.width / 2 - progress.anchoredPosition.x + edgeDistance;
        float off = width - handlerOn.rect.width / 2 - progress.anchoredPosition.x - edgeDistance;
        if (value)
        {
            if (Application.isPlaying && moveAnimation)
                DoSizeAnimation(progress, on, off, animationTime, ease);
            else
                progress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, off);
            if (Application.isPlaying && scaleAnimation)
                DoHandlerScaleAnimation(handlerOn, handlerOff, animationTime, ease);
            else
                SwitchVisible(value);
            // When turning on, handlerOn fades from 0 to 1 while handlerOff fades from 1 to 0; the
            // false branch reverses this.
            if (Application.isPlaying && alphaAnimation)
            {
                DoHandlerAlphaAnimation(handlerOn, handlerHideAlpha, handlerShowAlpha, animationTime);
                DoHandlerAlphaAnimation(handlerOff, handlerShowAlpha, handlerHideAlpha, animationTime);
            }
            else
            {
                // Without fading, both handlers stay fully opaque, and only SwitchVisible or the
                // scale sequence decides which one is visible.
                ResetHandlerAlpha(handlerOn);
                ResetHandlerAlpha(handlerOff);
            }
        }
        else
        {
            if (Application.isPlaying && moveAnimation)
                DoSizeAnimation(progress, off, on, animationTime, ease);
            else
                progress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, on);
            if (Application.isPlaying && scaleAnimation)
                DoHandlerScaleAnimation(handlerOff, handlerOn, animationTime, ease);
            else
                SwitchVisible(value);
            if (Application.isPlaying && alphaAnimation)
            {
                DoHandlerAlphaAnimation(handlerOn, handlerShowAlpha, handlerHideAlpha, animationTime);
                DoHandlerAlphaAnimation(handlerOff, handlerHideAlpha, handlerShowAlpha, animationTime);
            }
            else
            {
                ResetHandlerAlpha(handlerOn);
                ResetHandlerAlpha(handlerOff);
            }
        }
    }
    private void DoSizeAnimation(RectTransform rt, float fromS, float toS, float time, Ease e)
    {
        // Kill(false) skips the old tween's OnComplete, so quick re-toggling keeps the component
        // disabled until the newest tween finishes.
        if (sizeTween != null)
            sizeTween.Kill(false);
        // The tween animates the captured local fromS, and OnUpdate writes each intermediate value
        // as the horizontal size.
        sizeTween = DOTween.To(() => fromS, x => { fromS = x; }, toS, time).SetEase(e).OnUpdate(()=> { rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fromS); }).OnComplete(() =>
        {
            if (disableWhenAnimation)
                enabled = true;
        }).SetUpdate(true);
    }
    private void DoHandlerScaleAnimation(RectTransform rt, float scaleFrom, float scaleTo, float time, Ease e)
    {
        rt.gameObject.SetActive(true);
        if (scaleTween != null)
            scaleTween.Kill(false);
        scaleTween = rt.DOScale(scaleTo, time).From(scaleFrom).SetEase(e).SetUpdate(true);
        // As the first sibling, rt is drawn behind its siblings.
        rt.SetSiblingIndex(0);
        scaleTween.OnComplete(() =>
        {
            if (disableWhenAnimation)
                enabled = true;
            rt.gameObject.SetActive(false);
        });
    }
    private void DoHandlerScaleAnimation(RectTransform showRt, RectTransform hideRt, float time, Ease e)
    {
        showRt.gameObject.SetActive(true);
        hideRt.gameObject.SetActive(true);
        // The hiding handler goes to first sibling so it draws behind the showing one during the
        // swap.
        hideRt.SetSiblingIndex(0);
        if (scaleSeq != null)
            scaleSeq.Kill(false);
        scaleSeq = DOTween.Sequence();
        scaleSeq.SetUpdate(true);
        // With the defaults, hideRt scales from 1 to 1.3 in the first 0.2 s of a 0.4 s animation,
        // then showRt scales from 1.3 to 1 in the second 0.2 s.
        scaleSeq.Append(hideRt.DOScale(scaleFrom, time / 2).From(scaleTo).SetEase(e)).OnComplete(() => {
            hideRt.gameObject.SetActive(false);
        });
        scaleSeq.Append(showRt.DOScale(scaleTo, time / 2).From(scaleFrom).SetEase(e));
        scaleSeq.OnComplete(() =>
        {
            if (disableWhenAnimation)
                enabled = true;
            // At the end only showRt stays active, left at scaleTo.
            hideRt.gameObject.SetActive(false);
        });
        scaleSeq.Play();
    }
    private void DoHandlerAlphaAnimation(RectTransform rt, float from, float to, float time)
    {
        CanvasGroup cp = rt.GetComponent<CanvasGroup>();
        rt.DOKill();
        // A handler without a CanvasGroup is not faded, and no completion callback from this path
        // re-enables the component.
        if (null != cp)
        {
            cp.DOFade(to, time).From(from).SetUpdate(true).OnComplete(() =>
           {
               if (disableWhenAnimation)
                   enabled = true;
           });
        }
    }
    private void ResetHandlerAlpha(RectTransform rt)
    {
        CanvasGroup cp = rt.GetComponent<CanvasGroup>();
        if (null != cp)
        {
            cp.alpha = 1;
        }
    }
    /// <summary>
    /// Resets both scales to 1, then shows only handlerOn when b is true and only handlerOff
    /// otherwise.
    /// </summary>
    void SwitchVisible(bool b)
    {
        handlerOn.localScale = Vector3.one;
        handlerOff.localScale = Vector3.one;
        handlerOn.gameObject.SetActive(b);
        handlerOff.gameObject.SetActive(!b);
    }
}
