// Stand-in for DOTween (Demigiant): the Transform / Component shortcuts, and DOTween Pro's DOTweenPath and DOTweenVisualManager.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d,
            AxisConstraint axis = AxisConstraint.None)
        {
            var tw = new TweenerCore<Vector3, Vector3, VectorOptions>(Vector3Plugin.I, g, s, end, d, t);
            tw.plugOptions.axisConstraint = axis;
            return tw;
        }

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rot(Transform t, DOGetter<Quaternion> g, DOSetter<Quaternion> s, Vector3 end, float d, RotateMode mode)
        {
            var tw = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(RotatePlugin.I, g, s, end, d, t);
            tw.plugOptions.rotateMode = mode;
            return tw;
        }

        /// <summary>
        /// The snapping argument is dropped here and in the other shortcuts that take it, unlike
        /// DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, x => target.position = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rot(target, () => target.rotation, x => target.rotation = x, endValue, duration, mode);
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rot(target, () => target.localRotation, x => target.localRotation = x, endValue, duration, mode);
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => new TweenerCore<Quaternion, Quaternion, NoOptions>(QuaternionPlugin.I, () => target.rotation, x => target.rotation = x, endValue, duration, target);

        /// <summary>Moves through the waypoints (starting at the current position), straight or Catmull-Rom.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.I, () => target.position, x => target.position = x,
                new Path(pathType, path ?? new Vector3[0], resolution), duration, target);

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, false, endValue, jumpPower, numJumps, duration);
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, true, endValue, jumpPower, numJumps, duration);

        /// <summary>A sequence: straight move from the start to endValue plus numJumps parabolic hops of jumpPower.</summary>
        static Sequence Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = default;
            bool started = false;
            var hop = DOTween.To(() => 0f, x =>
            {
                if (!started) { start = local ? target.localPosition : target.position; started = true; }
                float f = x * numJumps;
                f -= (float)Math.Floor(f);
                if (x >= 1f) f = 0f;
                Vector3 p = Vector3.LerpUnclamped(start, endValue, x) + new Vector3(0f, jumpPower * 4f * f * (1f - f), 0f);
                if (local) target.localPosition = p; else target.position = p;
            }, 1f, duration).SetEase(Ease.Linear);
            hop.target = target;
            var s = DOTween.Sequence().Append(hop);
            s.target = target;
            return s;
        }

        /// <summary>Rotates by byValue (world axes), adding to whatever else rotates the target.</summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is never used: byValue is always applied as Euler angles
            // multiplied onto the current world rotation, unlike DOTween, which follows the given
            // RotateMode.
            float done = 0f;
            var t = DOTween.To(() => 0f, x => { target.rotation = Quaternion.Euler(byValue * (x - done)) * target.rotation; done = x; }, 1f, duration);
            t.target = target;
            return t;
        }

        /// <summary>Shakes the local rotation around its start with random offsets (vibrato per second), back to the start at the end.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // randomness is ignored: each offset takes a fully random direction, unlike DOTween,
            // which uses randomness to limit how far each shake's direction strays.
            int n = Math.Max(2, (int)(vibrato * duration) + 1);
            var offsets = new Vector3[n + 1];
            for (int i = 0; i < n; i++)
            {
                float k = strength * (fadeOut ? 1f - (float)i / n : 1f) * (i == 0 ? 0f : 1f);
                offsets[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized * k;
            }
            Quaternion origin = default;
            bool started = false;
            var t = DOTween.To(() => 0f, x =>
            {
                if (!started) { origin = target.localRotation; started = true; }
                float f = Mathf.Clamp01(x) * n;
                int i = Math.Min((int)f, n - 1);
                target.localRotation = origin * Quaternion.Euler(Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i));
            }, 1f, duration).SetEase(Ease.Linear);
            t.target = target;
            return t;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var found = TweenManager.Find(target);
            foreach (var t in found) DOTween.Restart(t, includeDelay, -1f);
            return found.Count;
        }

        public static int DORewind(this Component target, bool includeDelay = true) => DOTween.Rewind(target, includeDelay);
    }

    /// <summary>DOTween Pro's path component: only its waypoints (path.wps) are used.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public Path path = new Path();
    }

    /// <summary>DOTween Pro's visual manager: a marker component the game restarts / rewinds through DORestart / DORewind.</summary>
    public class DOTweenVisualManager : MonoBehaviour { }
}
