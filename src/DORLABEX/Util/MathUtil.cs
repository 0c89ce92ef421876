/*
 * Static helpers for range checks, HugeNum comparison and conversion, planar and 3D distances,
 * random picks and shuffling. The Vector helpers take structs by ref, so no copy is made. XZ
 * variants ignore height, and XY variants ignore depth. Random picks use UnityEngine.Random, while
 * Shuffle seeds its own System.Random on each call. Null or empty collections give default or
 * false instead of throwing, except in Shuffle, which reads the length directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.Math;

namespace DORLABEX.Util
{
    public static class MathUtil
    {
        /// <summary>
        /// Both ends are inclusive, so 5 is in range for (5, 10) and for (1, 5). A reversed range
        /// logs an error and returns false rather than swapping the bounds.
        /// </summary>
        public static bool IsInRange(this int value, int min, int max)
        {
            if (min > max)
            {
                Debug.LogError($"Min {min} Max {max}");
                return false;
            }

            if (value >= min && value <= max)
            {
                return true;
            }

            return false;
        }

        public static HugeNum Min(HugeNum a, HugeNum b)
        {
            return a > b ? b : a;
        }

        public static HugeNum Min(HugeNum a, HugeNum b, HugeNum c)
        {
            return Min(Min(a, b), c);
        }

        public static int Min(int a, int b, int c)
        {
            return Mathf.Min(Mathf.Min(a, b), c);
        }

        public static HugeNum Max(HugeNum a, HugeNum b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// Decides by the sign of the difference: 10 - 10 is zero, so true; 9 - 10 is negative, so
        /// false.
        /// </summary>
        public static bool BiggerOrEqu(HugeNum goldCountValue, HugeNum cost)
        {
            var r = goldCountValue - cost;
            if (r.IsPositive() || r.IsZero())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Squared length in the ground plane with y ignored, so (3, 7, 4) gives 25.
        /// </summary>
        public static float LenghtSqrXZ(ref Vector3 v)
        {
            return v.x * v.x + v.z * v.z;
        }

        public static Vector3 SubXZ(ref Vector3 a, ref Vector3 b)
        {
            return new Vector3(a.x - b.x, 0, a.z - b.z);
        }

        public static bool EqualsXZ(ref Vector3 a, ref Vector3 b)
        {
            return a.x == b.x && a.z == b.z;
        }

        /// <summary>
        /// Gives cur/curMax clamped to 0..1. When both values fit in a float it divides floats, so
        /// 50 over 200 gives 0.25. Otherwise it divides as HugeNum and converts the quotient. If
        /// even that does not fit, it returns 0 for a zero or negative cur, or when curMax exceeds
        /// cur, and 1 in every other case.
        /// </summary>
        public static float HugeRatio01(HugeNum cur, HugeNum curMax)
        {
            if (cur.TryGetFloat(out var f1) && curMax.TryGetFloat(out var f2))
                return Mathf.Clamp01(f1 / f2);

            var ret = cur / curMax;
            if (ret.TryGetFloat(out var f))
                return Mathf.Clamp01(f);

            if (cur.IsZero() || cur.IsNegative() || curMax > cur)
                return 0;

            return 1;
        }

        /// <summary>
        /// 355 -> 3.55
        /// </summary>
        public static float PercentInt2Float(int v)
        {
            return v / 100f;
        }

        /// <summary>
        /// 355 becomes 3.55, and the "0" format keeps no decimals, so the result is "4%".
        /// </summary>
        public static string Int2PercentStr(int v)
        {
            return PercentInt2Float(v).ToString("0") + "%";
        }
        /// <summary>
        /// Succeeds only if both values convert; on any failure both outputs are reset to 0,
        /// including one that did convert.
        /// </summary>
        public static bool Huge2Int(HugeNum bef, HugeNum af, out int i, out int i1)
        {
            if (Huge2Int(bef, out i) && Huge2Int(af, out i1))
            {
                return true;
            }

            i = i1 = 0;
            return false;
        }

        /// <summary>
        /// Converts through long and then parses its decimal string as int, so a value outside int
        /// range fails the parse and returns false with i set to 0.
        /// </summary>
        public static bool Huge2Int(HugeNum h, out int i)
        {
            if (h.ToLong(out var l))
            {
                if (int.TryParse(l.ToString(), out i))
                {
                    return true;
                }
            }

            i = 0;
            return false;
        }

        /// <summary>
        /// Horizontal distance with y ignored: (0, 5, 0) to (3, 9, 4) gives 5.
        /// </summary>
        public static float DistanceXZ(ref Vector3 a, ref Vector3 b)
        {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return Mathf.Sqrt(dx * dx + dz * dz);
        }

        public static float DistanceXY(ref Vector3 a, ref Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        public static float SqrDistance(ref Vector2 a, ref Vector2 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return dx * dx + dy * dy;
        }

        public static float SqrDistance(ref Vector3 a, ref Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz;
        }

        public static float SqrDistance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz;
        }

        public static float SqrDistanceXZ(ref Vector3 a, ref Vector3 b)
        {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return dx * dx + dz * dz;
        }

        public static float SqrDistanceXY(ref Vector3 a, ref Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Compares against a threshold that is already squared, so the caller passes radius times
        /// radius, for example 4 for a radius of 2.
        /// </summary>
        public static bool WithinRangeSqrXZ(ref Vector3 a, ref Vector3 b, float distSq)
        {
            return SqrDistanceXZ(ref a, ref b) <= distSq;
        }

        public static bool WithinRangeSqrXY(ref Vector3 a, ref Vector3 b, float distSq)
        {
            return SqrDistanceXY(ref a, ref b) <= distSq;
        }

        /// <summary>
        /// A null or empty array gives default, and a single element is returned without calling
        /// Random. The integer Range excludes len, so every index from 0 to len - 1 can be chosen.
        /// </summary>
        public static T RandomPick<T>(T[] arr)
        {
            var len = null != arr ? arr.Length : 0;
            if (len > 0)
            {
                if (1 == len)
                {
                    return arr[0];
                }

                return arr[UnityEngine.Random.Range(0, len)];
            }

            return default;
        }

        public static T RandomPick<T>(List<T> list)
        {
            var len = null != list ? list.Count : 0;
            if (len > 0)
            {
                if (1 == len)
                {
                    return list[0];
                }

                return list[UnityEngine.Random.Range(0, len)];
            }

            return default;
        }

        /// <summary>
        /// Reports an empty or null list through the return value, so callers can tell it apart
        /// from a stored default element.
        /// </summary>
        public static bool RandomChoice<T>(this List<T> source, out T result)
        {
            if (source == null || source.Count == 0)
            {
                result = default;
                return false;
            }

            result = source[UnityEngine.Random.Range(0, source.Count)];
            return true;
        }

        public static bool RandomSelect<T>(this List<T> source, out T result)
        {
            if (source == null || source.Count == 0)
            {
                result = default;
                return false;
            }

            var cnt = source.Count;
            if (1 == cnt)
            {
                result = source[0];
            }
            else
            {
                result = source[UnityEngine.Random.Range(0, cnt)];
            }

            return true;
        }

        public static bool RandomSelect<T>(this T[] source, out T result)
        {
            if (source == null || source.Length == 0)
            {
                result = default;
                return false;
            }

            var cnt = source.Length;
            if (1 == cnt)
            {
                result = source[0];
            }
            else
            {
                result = source[UnityEngine.Random.Range(0, source.Length)];
            }

            return true;
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle: going from the end, it swaps position i with a random j
        /// in 0..i.
        /// </summary>
        public static void Shuffle<T> (this T[] inputArray) {
            // Takes its seed from a new Guid's hash on each call, independent of
            // UnityEngine.Random's state.
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            for (var i = inputArray.Length-1; i>0;i--) {
              var j= random.Next(0, i+1);

              (inputArray[i], inputArray[j]) = (inputArray[j], inputArray[i]);

            }
        }

        /// <summary>
        /// Same in-place algorithm for lists; the list itself is reordered and no copy is made.
        /// </summary>
        public static void Shuffle<T> (this List<T> inputArray) {
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            for (var i = inputArray.Count-1; i>0;i--) {
              var j= random.Next(0, i+1);

              (inputArray[i], inputArray[j]) = (inputArray[j], inputArray[i]);

            }
        }
    }
}
