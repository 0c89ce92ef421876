/*
 * Saved, observable values built on get/set delegates. Every write through the value setter calls
 * PlayerData.Save. Board emits the current value and a bare trigger. Int, float and HugeNum
 * versions add Add and Sub; Sub refuses to go below zero. DictionProperty keeps a dictionary as a
 * JSON string in an inner string property, loads it on first access and rewrites the whole string
 * on each change.
 */
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class BindableProperty<T>
    {
        /// <summary>
        /// Supplies the value written when IsExit says nothing is stored yet.
        /// </summary>
        protected System.Func<T> defValueAction;

        protected System.Action<T> SetAction;

        protected System.Func<T> GetFunc;

        /// <summary>
        /// 如果不为null，代表防止出现get没有值的现象
        /// </summary>
        protected System.Func<bool> IsExit;

        public DORLABEX.EventDispacher.LazySignal<T> OnValueChanged;

        public DORLABEX.EventDispacher.LazySignal OnValueChangedTrigger;
        
        /// <summary>
        /// The getter can write: when IsExit is given and returns false, the default is stored
        /// through the setter (which saves) before GetFunc is read. With IsExit left null, GetFunc
        /// is read directly every time.
        /// </summary>
        public virtual T value
        {
            get
            {
                if (null != IsExit && !IsExit())
                {
                    value = defValueAction();
                }

                return GetFunc();
            }

            // Each write is followed by a save, so a change made here is persisted at once.
            protected set 
            {  
                SetAction(value);
                PlayerData.Save();
            }
        }

        public bool ExitValue
        {
            get
            {
                // Unlike the getter, this calls IsExit with no null check, so it needs an IsExit
                // to have been supplied.
                return IsExit(); 
            }
        }

        public BindableProperty(System.Action<T> setAction, System.Func<T> getFunc, System.Func<bool> isExit, System.Func<T> defValue)
        {
            this.SetAction = setAction;
            this.GetFunc = getFunc;
            this.IsExit = isExit;
            this.defValueAction = defValue;
        }

        public virtual BindableProperty<T> Board()
        {
            // Emits the value read back through the getter, then the argument-less trigger.
            OnValueChanged.Emit(value);
            OnValueChangedTrigger.Emit();
            return this;
        }
        
        /// <summary>
        /// Writes and saves the value (the setter), then announces it when board is true.
        /// </summary>
        public void Set(T value, bool board = true)
        {
            this.value = value;
            if (board)
            {
                Board();
            }
        }
    }


    public class IntProperty : BindableProperty<int>
    {
        public IntProperty(System.Action<int> setAction, System.Func<int> getFunc, System.Func<bool> isExit, int defValue) : base(setAction, getFunc, isExit, () => defValue)
        {
            
        }

        public virtual int Add(int a = 1, bool board = true)
        {
            // Reads, adds and writes back, which saves; the returned value is read again through
            // the getter.
            value += a;

            if (board)
            {
                Board();
            }

            return value;
        }

        public bool Sub(int s, bool board = true)
        {
            // The subtraction must not go negative. With value 3, Sub(5) gives -2 and returns
            // false, leaving 3 stored. Sub(3) stores 0 and returns true.
            int a = value - s;

            if (a < 0)
            {
                a = 0;
                return false;
            }
            else
            {
                value = a;
                if (board)
                {
                    Board();
                }
                return true;
            }
        }
    }

    public class FloatProperty : BindableProperty<float>
    {
        public FloatProperty(System.Action<float> setAction, System.Func<float> getFunc, System.Func<bool> isExit, float defValue) : base(setAction, getFunc, isExit, () => defValue)
        {
            
        }
        
        public virtual void Add(float a = 1, bool board = true)
        {
            value += a;

            if (board)
            {
                Board();
            }
        }

        public bool Sub(float s, bool board = true)
        {
            // Same rule as the int version: a result below zero returns false and writes nothing.
            float a = value - s;

            if (a < 0)
            {
                a = 0;
                return false;
            }
            else
            {
                value = a;
                if (board)
                {
                    Board();
                }
                return true;
            }
        }
    }

    public class HugeNumProperty : BindableProperty<DORLABEX.Math.HugeNum>
    {
        /// <summary>
        /// IsExit defaults to null, so unless one is passed the getter never stores defValue and
        /// always reads the get delegate.
        /// </summary>
        public HugeNumProperty(System.Action<DORLABEX.Math.HugeNum> setAction, System.Func<DORLABEX.Math.HugeNum> getFunc, System.Func<bool> isExit = null, DORLABEX.Math.HugeNum defValue = default) : base(setAction, getFunc, isExit, () => defValue)
        {

        }

        public void Add(DORLABEX.Math.HugeNum a, bool board = true)
        {
            value += a;

            if (board)
            {
                Board();
            }
        }

        public bool Sub(DORLABEX.Math.HugeNum s, bool board = true)
        {
            // A negative result returns false with no write; zero is allowed and stored.
            DORLABEX.Math.HugeNum a = value - s;

            if (a < 0)
            {
                a = 0;
                return false;
            }
            else
            {
                value = a;
                if (board)
                {
                    Board();
                }
                return true;
            }
        }

        public bool IsZeroOrNegative()
        {
            return value.IsNegative() || value.IsZero();
        }
    }

    public class DicIntIntProperty : DictionProperty<int, int>
    {
        public DicIntIntProperty(System.Action<string> setAction, System.Func<string> getFunc, System.Func<bool> isExit) : base(setAction, getFunc, isExit)
        {}

        /// <summary>
        /// Adds to an existing count or inserts a new one. Set then saves the whole dictionary and
        /// fires the trigger.
        /// </summary>
        public void AddValue(int k, int v)
        {
            if (TryGetValue(k, out int cacheV))
            {
                Set(k, v + cacheV);
            }
            else
            {
                Set(k, v);
            }
        }

        /// <summary>
        /// Sums every stored value; an empty dictionary gives 0.
        /// </summary>
        public int TotalValue()
        {
            int total = 0;
            foreach (var item in value)
            {
                total += item.Value;
            }

            return total;
        }
    }



    public class DictionProperty<K, V>
    {
        public DORLABEX.EventDispacher.LazySignal OnValueChangedTrigger;

        /// <summary>
        /// Holds the JSON text of the dictionary; its default when nothing is stored is "{}".
        /// </summary>
        BindableProperty<string> savPd;

        /// <summary>
        /// 触发会存储到savPd中
        /// </summary>
        System.Collections.Generic.Dictionary<K, V> _value;

        public DictionProperty(System.Action<string> setAction, System.Func<string> getFunc, System.Func<bool> isExit) 
        {
            savPd = new BindableProperty<string>(setAction, getFunc, isExit, () => "{}");
        }


        public System.Collections.Generic.Dictionary<K, V> value
        {
            get 
            { 
                if (_value == null)
                {
                    // Reading savPd.value may itself store "{}"; this empty branch covers a stored
                    // string that is null or empty.
                    if (string.IsNullOrEmpty(savPd.value))
                    {
                        _value = new System.Collections.Generic.Dictionary<K, V>();
                        string str = Newtonsoft.Json.JsonConvert.SerializeObject(_value);
                        savPd.Set(str, false);
                    }
                    else
                    {
                        // Json.NET writes dictionary keys as strings, so an int-keyed map {1:2} is
                        // saved as {"1":2} and parsed back to int keys here.
                        _value = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<K, V>>(savPd.value);
                    }
                }

                return _value;
            }
        }

        void Flush()
        {
            // Nothing has been loaded, so there is nothing to write.
            if (_value == null)
            {
                return;
            }

            string str = Newtonsoft.Json.JsonConvert.SerializeObject(_value);
            // Rewrites the whole JSON string without broadcasting the string property; the change
            // is announced only through this class's trigger.
            savPd.Set(str, false);
            PlayerData.Save();
        }

        public bool TryGetValue(K k, out V v) 
        {
             return value.TryGetValue(k ,out v);
        }

        public void Set(K k, V v)
        {
            value[k] = v;
            Flush();
            // The trigger carries no key or value, so listeners must re-read the dictionary.
            OnValueChangedTrigger.Emit();
        }

        public void Clear()
        {
            value.Clear();
            Flush();
            OnValueChangedTrigger.Emit();
        }
    }
}
