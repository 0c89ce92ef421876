// Stand-in for DOTween (Demigiant): the DOTween / DOVirtual entry points and the tween settings and control extensions.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static bool useSafeMode = true;
        public static float timeScale = 1f;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(FloatPlugin.I, getter, setter, endValue, duration, null);

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Does nothing in this stub, unlike DOTween, where it sets how many tweeners and sequences
        /// its pools hold room for.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.Find(targetOrId);
            foreach (var t in found) TweenManager.Kill(t, complete);
            return found.Count;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (var t in TweenManager.Find(targetOrId))
                if (!t.isPlaying && !t.isComplete) { t.isPlaying = true; n++; }
            return n;
        }

        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1)
        {
            var found = TweenManager.Find(target, id);
            foreach (var t in found) Restart(t, includeDelay, changeDelayTo);
            return found.Count;
        }

        internal static void Restart(Tween t, bool includeDelay, float changeDelayTo)
        {
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Rewind(includeDelay, true);
        }

        public static int Rewind(object targetOrId, bool includeDelay = true)
        {
            var found = TweenManager.Find(targetOrId);
            foreach (var t in found) t.Rewind(includeDelay, false);
            return found.Count;
        }

        /// <summary>The live tweens with this id, or null if there are none (as DOTween).</summary>
        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            var res = new List<Tween>();
            foreach (var t in TweenManager.Live)
                if (t.active && Equals(t.id, id) && (!playingOnly || t.isPlaying)) res.Add(t);
            return res.Count > 0 ? res : null;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback once after delay seconds (unscaled time by default).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStepEnd = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Insert(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Insert(s.lastInsert, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Insert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { s.Shift(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(s.duration, callback); return s; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { t.id = objectId; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.isSpeedBased = !(t is Sequence); return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween { t.isSpeedBased = isSpeedBased && !(t is Sequence); return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }

        /// <summary>Starts from fromValue (the target is set to it at once) and goes to the tween's end value.</summary>
        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue,
            bool setImmediately = true, bool isRelative = false) where TPlugOptions : struct, IPlugOptions
        {
            T2 cur = t.plugin.FromCurrent(t, t.getter());
            if (t.isRelative) t.endValue = t.plugin.Add(cur, t.endValue);
            t.startValue = isRelative ? t.plugin.Add(cur, fromValue) : fromValue;
            t.fromSet = true;
            if (setImmediately) { t.plugin.Prepare(t); t.plugin.Apply(t, 0f); }
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> From(this TweenerCore<Vector3, Vector3, VectorOptions> t, float fromValue,
            bool setImmediately = true, bool isRelative = false)
            => t.From(new Vector3(fromValue, fromValue, fromValue), setImmediately, isRelative);

        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead, bool stableZRotation)
        {
            t.plugOptions.orientType = OrientType.ToPath;
            t.plugOptions.lookAhead = lookAhead;
            t.plugOptions.stableZRotation = stableZRotation;
            return t;
        }

        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.plugOptions.isClosedPath = closePath;
            t.plugOptions.lockPositionAxis = lockPosition;
            t.plugOptions.lockRotationAxis = lockRotation;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t.active && !t.isComplete) t.isPlaying = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }
        /// <summary>Returns the tween (stock DOTween returns void; WorkInfoRefs chains SetId after it).</summary>
        public static T PlayForward<T>(this T t) where T : Tween => t.Play();
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t.duration <= 0f) return t.isComplete ? 1f : 0f;
            if (!includeLoops) return (t.position - t.curLoop * t.duration) / t.duration;
            return t.loops < 0 ? 0f : t.position / t.FullDuration;
        }
    }
}
