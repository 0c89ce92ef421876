/*
 * Keyed properties that reach their storage only through four delegates: exists, get, set and
 * fallback. They raise change signals after writes. Reading a missing key first stores a default
 * through Set, so that first read also broadcasts. The HugeNum subclass adds and subtracts on top
 * of Get and Set.
 */
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    public class IndexProperty<I, V>
    {
        protected System.Func<I, V> DefValueAction;
        
        /// <summary>
        /// 这个必须防止有值
        /// </summary>
        protected System.Func<I, bool> IsExit;

        protected System.Func<I, V> GetFunc;

        protected System.Action<I, V> SetAction;

        public LazySignal<I, V> OnValueChanged;

        public LazySignal<I> OnValueChangedTrigger;

        public IndexProperty(System.Func<I, bool> exists, System.Func<I, V> get, System.Action<I, V> set, System.Func<I, V> fallback)
        {
            this.GetFunc = get;
            this.IsExit = exists;
            this.DefValueAction = fallback;
            this.SetAction = set;
        }

        public bool Exit(I i)
        {
            // Calls the exists delegate directly and writes nothing.
            return IsExit(i);
        }
        public V Get(I i)
        {
            // On a missing key, the fallback value is computed, stored through Set with its
            // broadcast, and then returned.
            if (!IsExit(i))
            {
                V v = DefValueAction(i);
                Set(i, v);
                return v;
            }
            
            return GetFunc(i);
        }

        public V Get(I i, V def)
        {
            if (!IsExit(i))
            {
                // Same as Get(i), except the caller's def is stored for a missing key instead of
                // the fallback.
                Set(i, def);
                return def;
            }

            return GetFunc(i);
        }

        public void Set(I i, V v, bool isBoard = true)
        {
            SetAction(i, v);

            if (isBoard)
            {
                Board(i);
            }
        }

        public void Board(I i)
        {
            // Reads back through Get, so listeners receive what the get delegate returns after the
            // write.
            OnValueChanged.Emit(i, Get(i));
            OnValueChangedTrigger.Emit(i);
        }
    }


    public class IndexHugeNumProperty<I> : IndexProperty<I, DORLABEX.Math.HugeNum>
    {
        /// <summary>
        /// 这个必须防止有值
        /// </summary>
        public IndexHugeNumProperty(System.Func<I, bool> exists, System.Func<I, DORLABEX.Math.HugeNum> get, System.Action<I, DORLABEX.Math.HugeNum> set, System.Func<I, DORLABEX.Math.HugeNum> fallback) : base(exists, get, set, fallback)
        {}

        public DORLABEX.Math.HugeNum Add(I i, DORLABEX.Math.HugeNum value, bool board = true)
        {
            DORLABEX.Math.HugeNum result = Get(i) + value;
            Set(i, result, board);
            return result;
        }

        public bool Sub(I i, DORLABEX.Math.HugeNum sub, bool board = true)
        {
            // A result below zero returns false and leaves the stored value untouched.
            DORLABEX.Math.HugeNum result = Get(i) - sub;
            if (result.IsNegative())
            {
                return false;
            }

            Set(i, result, board);
            return true;
        }

        /// <summary>
        /// On a shortfall the stored value is cleared to zero, and minSub reports what was actually
        /// removed. With old 3 and sub 5: the result is -2, zero is stored, minSub is 3, and false
        /// is returned. With sub 2: 1 is stored, minSub is 2, and true is returned.
        /// </summary>
        public bool Sub(I i, DORLABEX.Math.HugeNum sub, out DORLABEX.Math.HugeNum minSub, bool board = true)
        {
            DORLABEX.Math.HugeNum old = Get(i);
            DORLABEX.Math.HugeNum result = old - sub;

            if (result.IsNegative())
            {
                minSub = DORLABEX.Util.MathUtil.Min(old, sub);
                Set(i, DORLABEX.Math.HugeNum.zero, board);
                return false;
            }

            Set(i, result, board);
            minSub = sub;
            return true;
        }
    }
}
