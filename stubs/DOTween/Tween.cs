// Stand-in for DOTween (Demigiant, DG.Tweening): the tween core. Tweens run on the engine stand-in's frame clock:
// a hidden "[DOTween]" object's Update advances every live tween (delay, ease, loops, sequences, callbacks).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class ABSSequentiable
    {
        internal float sequencedPosition;   // start time inside the parent sequence
    }

    public abstract class Tween : ABSSequentiable
    {
        public float timeScale = 1f;
        public TweenCallback onComplete, onKill, onUpdate;
        internal TweenCallback onStepEnd;   // DOVirtual.DelayedCall's callback
        internal object id, target;
        internal float delay, elapsedDelay, duration, position;
        internal int loops = 1, curLoop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool isRelative, isSpeedBased, isIndependentUpdate, autoKill = true, isPlaying = true, active = true;
        internal bool startedUp, isComplete, lost;
        internal Sequence parent;

        protected Tween() { TweenManager.Add(this); }

        /// <summary>Kills the tween; with complete it first jumps to the end and completes.</summary>
        public void Kill(bool complete = false) => TweenManager.Kill(this, complete);

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal Tween Root => parent == null ? this : parent.Root;
        internal virtual void Startup() { startedUp = true; }
        internal abstract void Render(float loopTime);   // shows the state at this time of one loop (0..duration)
        internal abstract void RewindChildren();         // shows the start state without callbacks

        /// <summary>Moves to full position p (all loops), firing onUpdate and, at the end, onComplete.</summary>
        internal void Goto(float p)
        {
            if (!startedUp) Startup();
            float full = FullDuration;
            if (p > full - 1e-4f) p = full;
            if (p < 0f) p = 0f;
            bool complete = p >= full;
            int loop = duration > 0f && !complete ? (int)(p / duration) : Math.Max(0, loops - 1);
            float lp = complete ? duration : p - loop * duration;
            if (loop < curLoop) curLoop = loop;
            while (curLoop < loop)
            {
                Render(Map(curLoop, duration));
                if (Root.lost || !Root.active) return;
                curLoop++;
                if (loopType != LoopType.Yoyo) RewindChildren();
            }
            Render(Map(loop, lp));
            position = p;
            if (Root.lost || !Root.active) return;
            TweenManager.Invoke(onUpdate);
            if (!Root.active) return;
            if (!complete) { isComplete = false; return; }
            if (isComplete) return;
            isComplete = true;
            TweenManager.Invoke(onStepEnd);
            TweenManager.Invoke(onComplete);
            if (autoKill && parent == null && active) TweenManager.Kill(this, false);
        }

        float Map(int loop, float lp) => loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - lp : lp;

        internal float Eased(float lp)
        {
            if (duration <= 0f) return 1f;
            if (curve != null) return curve.Evaluate(lp / duration);
            // Overshoot/amplitude and period are fixed at DOTween's defaults (1.70158 and 0) in
            // this stub, unlike DOTween, which uses the values a tween was given through SetEase.
            return EaseManager.Evaluate(ease, null, lp, duration, 1.70158f, 0f);
        }

        internal void Rewind(bool includeDelay, bool play)
        {
            if (!active) return;
            if (startedUp) { curLoop = 0; position = 0f; RewindChildren(); }
            isComplete = false;
            elapsedDelay = includeDelay ? 0f : delay;
            isPlaying = play;
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        internal readonly List<ABSSequentiable> items = new List<ABSSequentiable>();
        internal float lastInsert, lastLocal = -1f;

        internal Sequence() { ease = Ease.Linear; }

        internal sealed class Callback : ABSSequentiable { internal TweenCallback cb; }

        internal void Insert(float at, Tween t)
        {
            if (t == null) return;
            TweenManager.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            t.isSpeedBased = false;
            lastInsert = at;
            t.sequencedPosition = at + t.delay;
            t.delay = 0f;
            items.Add(t);
            duration = Math.Max(duration, t.sequencedPosition + t.FullDuration);
        }

        internal void AddCallback(float at, TweenCallback cb) => items.Add(new Callback { sequencedPosition = at, cb = cb });

        internal void Shift(float by)
        {
            foreach (var i in items) i.sequencedPosition += by;
            duration += by;
        }

        internal override void Render(float loopTime)
        {
            float t = duration > 0f ? Eased(loopTime) * duration : 0f;
            if (t >= lastLocal)
            {
                for (int i = 0; i < items.Count && !Root.lost && Root.active; i++)
                {
                    var it = items[i];
                    if (it is Callback c) { if (lastLocal < c.sequencedPosition && c.sequencedPosition <= t) TweenManager.Invoke(c.cb); continue; }
                    var tw = (Tween)it;
                    if (t < tw.sequencedPosition) continue;
                    float cp = Math.Min(t - tw.sequencedPosition, tw.FullDuration);
                    if (!tw.startedUp || !tw.isComplete || cp < tw.position) tw.Goto(cp);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && !Root.lost && Root.active; i--)
                {
                    var it = items[i];
                    if (it is Callback c) { if (t <= c.sequencedPosition && c.sequencedPosition < lastLocal) TweenManager.Invoke(c.cb); continue; }
                    var tw = (Tween)it;
                    float cp = Math.Max(0f, Math.Min(t - tw.sequencedPosition, tw.FullDuration));
                    if (tw.startedUp && cp < tw.position) tw.Goto(cp);
                }
            }
            lastLocal = t;
        }

        internal override void RewindChildren()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i] is Tween tw && tw.startedUp) { tw.curLoop = 0; tw.position = 0f; tw.isComplete = false; tw.RewindChildren(); }
            lastLocal = -1f;
        }
    }

    /// <summary>The live tweens and the hidden "[DOTween]" object that updates them each frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        internal sealed class DOTweenComponent : MonoBehaviour
        {
            /// <summary>
            /// Tweens advance only in this Update pass in this stub, unlike DOTween, which can also
            /// run a tween in LateUpdate or FixedUpdate, or update it manually, according to its
            /// UpdateType.
            /// </summary>
            void Update() => TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        /// <summary>The live root tweens; if the engine was reset (the "[DOTween]" object destroyed) they are dropped.</summary>
        internal static List<Tween> Live
        {
            get
            {
                if ((object)component != null && !component) { tweens.Clear(); component = null; }
                return tweens;
            }
        }

        internal static void Add(Tween t)
        {
            var live = Live;
            if ((object)component == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            live.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Update(float dt, float unscaledDt)
        {
            foreach (var t in Live.ToArray())
            {
                if (!t.active || !t.isPlaying) continue;
                if (t.target is UnityEngine.Object o && !o) { t.lost = true; Kill(t, false); continue; }
                float step = (t.isIndependentUpdate ? unscaledDt : dt) * t.timeScale * DOTween.timeScale;
                if (t.elapsedDelay < t.delay - 1e-4f)
                {
                    t.elapsedDelay += step;
                    if (t.elapsedDelay < t.delay - 1e-4f) continue;
                    step = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                }
                if (t.isComplete && t.startedUp) continue;
                t.Goto(t.position + step);
                if (t.lost) Kill(t, false);
            }
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete && !t.lost)
            {
                t.autoKill = false;
                t.elapsedDelay = t.delay;
                t.Goto(t.loops < 0 ? (t.curLoop + 1) * t.duration - 1e-3f : t.FullDuration);
                if (!t.active) return;
            }
            t.active = false;
            t.isPlaying = false;
            tweens.Remove(t);
            Invoke(t.onKill);
        }

        internal static void Invoke(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Root tweens whose id or target equals o (id and target both given: both must match).</summary>
        internal static List<Tween> Find(object targetOrId, object id = null)
        {
            var res = new List<Tween>();
            if (targetOrId == null) return res;
            foreach (var t in Live)
            {
                if (!t.active) continue;
                bool hit = id != null ? ReferenceEquals(t.target, targetOrId) && Equals(t.id, id)
                    : ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId);
                if (hit) res.Add(t);
            }
            return res;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, Plugins.Options.IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal Plugins.Core.Plugin<T1, T2, TPlugOptions> plugin;
        internal bool fromSet;

        internal TweenerCore(Plugins.Core.Plugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, object target)
        {
            this.plugin = plugin; this.getter = getter; this.setter = setter;
            this.endValue = endValue; this.duration = duration; this.target = target;
        }

        internal override void Startup()
        {
            startedUp = true;
            if (!fromSet)
            {
                startValue = plugin.FromCurrent(this, getter());
                if (isRelative) endValue = plugin.Add(startValue, endValue);
            }
            plugin.Prepare(this);
            if (isSpeedBased) duration = duration > 0f ? plugin.Distance(this) / duration : 0f;
        }

        internal override void Render(float loopTime)
        {
            if (target is UnityEngine.Object o && !o) { Root.lost = true; return; }
            try { plugin.Apply(this, Eased(loopTime)); }
            catch (Exception e)
            {
                if (!DOTween.useSafeMode) throw;
                Debug.LogWarning("DOTween safe mode: tween stopped, its setter failed: " + e.Message);
                Root.lost = true;
            }
        }

        internal override void RewindChildren() => Render(0f);
    }
}
