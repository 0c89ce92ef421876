// Stand-in for DOTween (Demigiant): the UI module shortcuts (DOTweenModuleUI) and DOTween Pro's TextMeshPro shortcut.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => Fade(target, () => target.color, x => target.color = x, endValue, duration);

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// X to whole numbers when snapping is true.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            var t = new TweenerCore<Vector2, Vector2, VectorOptions>(Vector2Plugin.I, () => target.anchoredPosition, x => target.anchoredPosition = x,
                new Vector2(endValue, 0f), duration, target);
            t.plugOptions.axisConstraint = AxisConstraint.X;
            return t;
        }

        /// <summary>Alpha-only color tween (DOTween's ToAlpha).</summary>
        internal static TweenerCore<Color, Color, ColorOptions> Fade(object target, DOGetter<Color> g, DOSetter<Color> s, float endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.I, g, s, new Color(0f, 0f, 0f, endValue), duration, target);
            t.plugOptions.alphaOnly = true;
            return t;
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this TMP_Text target, float endValue, float duration)
            => DOTweenModuleUI.Fade(target, () => target.color, x => target.color = x, endValue, duration);
    }
}
