// Stand-in for DOTween (Demigiant): plug options, the value plugins (float, vector, color, rotation, path) and the eases.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }
    public enum OrientType { None, ToPath, LookAtTransform, LookAtPosition }
    public struct NoOptions : IPlugOptions { }
    public struct FloatOptions : IPlugOptions { public bool snapping; }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; }
    public struct VectorOptions : IPlugOptions { public AxisConstraint axisConstraint; public bool snapping; }
    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
        internal Quaternion startRotation;
    }
    public struct PathOptions : IPlugOptions
    {
        public OrientType orientType;
        public AxisConstraint lockPositionAxis, lockRotationAxis;
        public bool isClosedPath, stableZRotation;
        public float lookAhead;
    }
}

namespace DG.Tweening.Plugins.Core
{
    /// <summary>How one kind of value is read, made relative, measured (speed-based) and interpolated.</summary>
    internal abstract class Plugin<T1, T2, TP> where TP : struct, IPlugOptions
    {
        internal abstract T2 FromCurrent(TweenerCore<T1, T2, TP> t, T1 value);
        internal abstract T2 Add(T2 a, T2 b);
        internal virtual void Prepare(TweenerCore<T1, T2, TP> t) { }
        internal abstract float Distance(TweenerCore<T1, T2, TP> t);
        internal abstract void Apply(TweenerCore<T1, T2, TP> t, float e);
    }

    internal sealed class FloatPlugin : Plugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin I = new FloatPlugin();
        internal override float FromCurrent(TweenerCore<float, float, FloatOptions> t, float v) => v;
        internal override float Add(float a, float b) => a + b;
        internal override float Distance(TweenerCore<float, float, FloatOptions> t) => Math.Abs(t.endValue - t.startValue);
        /// <summary>
        /// FloatOptions.snapping is never read here, so values are not rounded, unlike DOTween,
        /// which rounds to whole numbers when snapping is on.
        /// </summary>
        internal override void Apply(TweenerCore<float, float, FloatOptions> t, float e) => t.setter(t.startValue + (t.endValue - t.startValue) * e);
    }

    internal sealed class Vector3Plugin : Plugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin I = new Vector3Plugin();
        internal override Vector3 FromCurrent(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 v) => v;
        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;
        internal override float Distance(TweenerCore<Vector3, Vector3, VectorOptions> t) => (t.endValue - t.startValue).magnitude;
        internal override void Apply(TweenerCore<Vector3, Vector3, VectorOptions> t, float e)
        {
            // VectorOptions.snapping is never read here or in the Vector2 plugin below, so
            // components stay fractional, unlike DOTween, which rounds them to whole numbers when
            // snapping is on.
            Vector3 v = Vector3.LerpUnclamped(t.startValue, t.endValue, e);
            var ax = t.plugOptions.axisConstraint;
            if (ax != AxisConstraint.None)
            {
                Vector3 cur = t.getter();
                if (ax != AxisConstraint.X) v.x = cur.x;
                if (ax != AxisConstraint.Y) v.y = cur.y;
                if (ax != AxisConstraint.Z) v.z = cur.z;
            }
            t.setter(v);
        }
    }

    internal sealed class Vector2Plugin : Plugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin I = new Vector2Plugin();
        internal override Vector2 FromCurrent(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 v) => v;
        internal override Vector2 Add(Vector2 a, Vector2 b) => a + b;
        internal override float Distance(TweenerCore<Vector2, Vector2, VectorOptions> t) => (t.endValue - t.startValue).magnitude;
        internal override void Apply(TweenerCore<Vector2, Vector2, VectorOptions> t, float e)
        {
            Vector2 v = t.startValue + (t.endValue - t.startValue) * e;
            var ax = t.plugOptions.axisConstraint;
            if (ax != AxisConstraint.None)
            {
                Vector2 cur = t.getter();
                if (ax != AxisConstraint.X) v.x = cur.x;
                if (ax != AxisConstraint.Y) v.y = cur.y;
            }
            t.setter(v);
        }
    }

    internal sealed class ColorPlugin : Plugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin I = new ColorPlugin();
        internal override Color FromCurrent(TweenerCore<Color, Color, ColorOptions> t, Color v) => v;
        internal override Color Add(Color a, Color b) => a + b;
        internal override float Distance(TweenerCore<Color, Color, ColorOptions> t) => Math.Abs(t.endValue.a - t.startValue.a);
        internal override void Apply(TweenerCore<Color, Color, ColorOptions> t, float e)
        {
            Color v = Color.LerpUnclamped(t.startValue, t.endValue, e);
            if (t.plugOptions.alphaOnly) { Color cur = t.getter(); cur.a = v.a; v = cur; }
            t.setter(v);
        }
    }

    internal sealed class QuaternionPlugin : Plugin<Quaternion, Quaternion, NoOptions>
    {
        internal static readonly QuaternionPlugin I = new QuaternionPlugin();
        internal override Quaternion FromCurrent(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion v) => v;
        internal override Quaternion Add(Quaternion a, Quaternion b) => b * a;
        internal override float Distance(TweenerCore<Quaternion, Quaternion, NoOptions> t) => Quaternion.Angle(t.startValue, t.endValue);
        internal override void Apply(TweenerCore<Quaternion, Quaternion, NoOptions> t, float e) => t.setter(Quaternion.SlerpUnclamped(t.startValue, t.endValue, e));
    }

    /// <summary>Euler rotation: Fast takes the short way per axis, FastBeyond360 the full angles, LocalAxisAdd adds in local axes.</summary>
    internal sealed class RotatePlugin : Plugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly RotatePlugin I = new RotatePlugin();
        internal override Vector3 FromCurrent(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion v)
        {
            t.plugOptions.startRotation = v;
            return v.eulerAngles;
        }
        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;
        internal override void Prepare(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
            {
                if (t.isRelative) t.endValue -= t.startValue;
                t.changeValue = t.endValue;
                return;
            }
            Vector3 c = t.endValue - t.startValue;
            if (mode == RotateMode.Fast) c = new Vector3(Wrap(c.x), Wrap(c.y), Wrap(c.z));
            t.changeValue = c;
        }
        static float Wrap(float a) { a %= 360f; return a > 180f ? a - 360f : a < -180f ? a + 360f : a; }
        internal override float Distance(TweenerCore<Quaternion, Vector3, QuaternionOptions> t) => t.changeValue.magnitude;
        internal override void Apply(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float e)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.LocalAxisAdd) t.setter(t.plugOptions.startRotation * Quaternion.Euler(t.changeValue * e));
            else if (mode == RotateMode.WorldAxisAdd) t.setter(Quaternion.Euler(t.changeValue * e) * t.plugOptions.startRotation);
            else t.setter(Quaternion.Euler(t.startValue + t.changeValue * e));
        }
    }

    /// <summary>Moves along the path (current position first) at constant speed, facing ahead with OrientType.ToPath.</summary>
    internal sealed class PathPlugin : Plugin<Vector3, Path, PathOptions>
    {
        internal static readonly PathPlugin I = new PathPlugin();
        internal override Path FromCurrent(TweenerCore<Vector3, Path, PathOptions> t, Vector3 v)
        {
            t.endValue.start = v;
            return t.endValue;
        }
        internal override Path Add(Path a, Path b) => b;
        internal override void Prepare(TweenerCore<Vector3, Path, PathOptions> t)
        {
            var p = t.endValue;
            var pts = new List<Vector3> { p.start };
            foreach (var w in p.wps) pts.Add(t.isRelative ? p.start + w : w);
            if (t.plugOptions.isClosedPath) pts.Add(p.start);
            p.Build(pts, t.plugOptions.isClosedPath);
        }
        internal override float Distance(TweenerCore<Vector3, Path, PathOptions> t) => t.endValue.length;
        internal override void Apply(TweenerCore<Vector3, Path, PathOptions> t, float e)
        {
            var p = t.endValue;
            Vector3 pos = p.Point(e);
            // lockPositionAxis and stableZRotation are never read in this plugin, so every
            // position axis moves, unlike DOTween, where the locked axes stay where they are.
            t.setter(pos);
            var o = t.plugOptions;
            if (o.orientType != OrientType.ToPath || !(t.target is Transform tr)) return;
            float la = Mathf.Clamp(o.lookAhead, 0.0001f, 0.9999f);
            Vector3 dir = p.Point(o.isClosedPath ? (e + la) % 1f : Math.Min(1f, e + la)) - pos;
            if (dir.sqrMagnitude < 1e-8f) dir = pos - p.Point(Math.Max(0f, e - la));
            if (dir.sqrMagnitude < 1e-8f) return;
            Vector3 eul = Quaternion.LookRotation(dir).eulerAngles, cur = tr.eulerAngles;
            if ((o.lockRotationAxis & AxisConstraint.X) != 0) eul.x = cur.x;
            if ((o.lockRotationAxis & AxisConstraint.Y) != 0) eul.y = cur.y;
            if ((o.lockRotationAxis & AxisConstraint.Z) != 0) eul.z = cur.z;
            tr.rotation = Quaternion.Euler(eul);
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    [Serializable]
    public class Path
    {
        public Vector3[] wps = new Vector3[0];
        internal PathType type;
        internal int resolution = 10;
        internal Vector3 start;
        internal float length;
        Vector3[] samples = new Vector3[0];
        float[] dist = new float[0];

        public Path() { }
        internal Path(PathType type, Vector3[] wps, int resolution) { this.type = type; this.wps = wps; this.resolution = Math.Max(1, resolution); }

        /// <summary>Samples the curve through pts (Catmull-Rom or straight) and measures it.</summary>
        internal void Build(List<Vector3> pts, bool closed)
        {
            var s = new List<Vector3> { pts[0] };
            int n = pts.Count;
            for (int i = 0; i < n - 1; i++)
            {
                if (type == PathType.Linear) { s.Add(pts[i + 1]); continue; }
                Vector3 p0 = i > 0 ? pts[i - 1] : closed && n > 2 ? pts[n - 2] : pts[i];
                Vector3 p3 = i + 2 < n ? pts[i + 2] : closed && n > 2 ? pts[1] : pts[i + 1];
                for (int k = 1; k <= resolution; k++)
                    s.Add(CatmullRom(p0, pts[i], pts[i + 1], p3, (float)k / resolution));
            }
            samples = s.ToArray();
            dist = new float[samples.Length];
            for (int i = 1; i < samples.Length; i++) dist[i] = dist[i - 1] + (samples[i] - samples[i - 1]).magnitude;
            length = dist[dist.Length - 1];
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>The point at fraction e (0..1) of the path's length.</summary>
        internal Vector3 Point(float e)
        {
            if (samples.Length == 0) return start;
            if (length <= 0f || samples.Length == 1) return samples[samples.Length - 1];
            float d = Mathf.Clamp01(e) * length;
            int i = Array.BinarySearch(dist, d);
            if (i >= 0) return samples[i];
            i = ~i;
            if (i >= samples.Length) return samples[samples.Length - 1];
            float seg = dist[i] - dist[i - 1];
            return Vector3.LerpUnclamped(samples[i - 1], samples[i], seg > 0f ? (d - dist[i - 1]) / seg : 1f);
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased fraction (0..1, overshooting for Back/Elastic) at time of duration.</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (customEase != null) return customEase(time, duration, overshootOrAmplitude, period);
            if (duration <= 0f) return 1f;
            double t = Math.Max(0.0, Math.Min(1.0, time / duration)), s = overshootOrAmplitude;
            const double PI = Math.PI;
            switch (easeType)
            {
                case Ease.Linear: return (float)t;
                case Ease.InSine: return (float)(1 - Math.Cos(t * PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(PI * t) - 1));
                // The Flash eases are given quad curves here, and Flash itself a linear one,
                // unlike DOTween, where they flash back and forth with overshootOrAmplitude as the
                // number of flashes.
                case Ease.InQuad: case Ease.InFlash: return (float)In(t, 2);
                case Ease.OutQuad: case Ease.Unset: case Ease.OutFlash: return (float)Out(t, 2);
                case Ease.InOutQuad: case Ease.InOutFlash: return (float)InOut(t, 2);
                case Ease.InCubic: return (float)In(t, 3);
                case Ease.OutCubic: return (float)Out(t, 3);
                case Ease.InOutCubic: return (float)InOut(t, 3);
                case Ease.InQuart: return (float)In(t, 4);
                case Ease.OutQuart: return (float)Out(t, 4);
                case Ease.InOutQuart: return (float)InOut(t, 4);
                case Ease.InQuint: return (float)In(t, 5);
                case Ease.OutQuint: return (float)Out(t, 5);
                case Ease.InOutQuint: return (float)InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return (float)t;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
                case Ease.InBack: return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: { double u = t - 1; return (float)(u * u * ((s + 1) * u + s) + 1); }
                case Ease.InOutBack:
                {
                    double s2 = s * 1.525;
                    return (float)(t < 0.5 ? Math.Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2);
                }
                case Ease.InElastic: return (float)(1 - Elastic(1 - t, s, period / duration, 0.3));
                case Ease.OutElastic: return (float)Elastic(t, s, period / duration, 0.3);
                case Ease.InOutElastic:
                    return (float)(t < 0.5 ? (1 - Elastic(1 - 2 * t, s, period / duration, 0.45)) / 2 : (1 + Elastic(2 * t - 1, s, period / duration, 0.45)) / 2);
                case Ease.InBounce: return (float)(1 - Bounce(1 - t));
                case Ease.OutBounce: return (float)Bounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2);
                case Ease.Flash: return (float)t;
                default: return (float)Out(t, 2);
            }
        }

        static double In(double t, int p) => Math.Pow(t, p);
        static double Out(double t, int p) => 1 - Math.Pow(1 - t, p);
        static double InOut(double t, int p) => t < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(t, p) : 1 - Math.Pow(-2 * t + 2, p) / 2;

        static double Elastic(double t, double amplitude, double period, double defPeriod)
        {
            if (t <= 0 || t >= 1) return t;
            double p = period > 0 ? period : defPeriod, a = Math.Max(1, amplitude);
            double s = p / (2 * Math.PI) * Math.Asin(1 / a);
            return a * Math.Pow(2, -10 * t) * Math.Sin((t - s) * (2 * Math.PI) / p) + 1;
        }

        static double Bounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5 / d; return n * t * t + 0.75; }
            if (t < 2.5 / d) { t -= 2.25 / d; return n * t * t + 0.9375; }
            t -= 2.625 / d; return n * t * t + 0.984375;
        }
    }
}
