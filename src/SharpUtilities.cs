/*
 * Provides two generic helpers. EnumDescriptor caches the values and names of an enum type in
 * static arrays built on first access, with one cache per TEnum. ObjectPoolV2 keeps idle objects
 * in CacheItem wrappers stamped with reclaim time and frame, and hands them back out through
 * GetOrCreate. It uses caller-supplied delegates to allocate, initialize, deactivate and destroy
 * objects. It can also track objects that are out of the pool, so Cleanup can destroy them.
 */
using System;
using System.Linq;
using DL.Cache;
using UnityEngine;
using Object = UnityEngine.Object;


public static class EnumDescriptor<TEnum>
{
    private static TEnum[] _values;
    private static string[]  _names;
    
    /// <summary>
    /// The returned array is the shared cache itself, so changes made by one caller are seen by
    /// every later caller.
    /// </summary>
    public static TEnum[] values {
        get {
            if (_values == null) 
                LazyInitValues();
            return _values;
        }
    }

    public static string[] names
    {
        get
        {
            if (_names == null)
                LazyInitNames();
            return _names;
        }
    }

    private static void LazyInitValues()
    {
        var arr = Enum.GetValues(typeof(TEnum));
        _values = new TEnum[arr.Length];
        for (var i = arr.Length - 1; i >= 0; i--)
        {
            _values[i] = (TEnum) arr.GetValue(i);
        }
    }

    private static void LazyInitNames()
    {
        var arr = Enum.GetNames(typeof(TEnum));
        // Sized from values, which builds that cache first. Enum.GetValues and Enum.GetNames both
        // order by underlying value, so names[i] matches values[i].
        _names = new string[values.Length];
        for (var i = values.Length - 1; i >= 0; i--)
        {
            _names[i] = arr[i];
        }
    }
}

public class ObjectPoolV2<T>
{
    private static readonly T TNull = default(T);
    
    // delegates
    public delegate T Allocator();
    public delegate void Initializer(T obj, bool firstInit);
    public delegate void Destructor(T obj);
    public delegate void Deactivator(T obj);

    /// <summary>
    /// Idle objects waiting for reuse; Reclaim keeps them within _poolCapacity.
    /// </summary>
    private DL.Collections.FastArray<CacheItem> _pool;
    private Allocator _allocator;
    private Initializer _initializer;
    private Destructor _destructor;
    private Deactivator _deactivator;
    // Memory resuable for items in pool
    private DL.Collections.FastArray<CacheItem> _cacheMem;
        
    private int _poolCapacity = 32;
    private float _autoDestructWait = -1;

    // objects held by pool items 
    private DL.Collections.FastArray<T> _trackedObjects;

    public Allocator ObjAllocator
    {
        get { return _allocator; }
        set { _allocator = value; }
    }
    public Initializer ObjInitializer
    {
        get { return _initializer; }
        set { _initializer = value; }
    }

    public Destructor ObjDestructor
    {
        get { return _destructor; }
        set { _destructor = value; }
    }

    public Deactivator ObjDeactivator
    {
        get { return _deactivator; }
        set { _deactivator = value; }
    }
        
    public int PoolCapacity
    {
        get { return _poolCapacity; }
    }

    public int PoolSize
    {
        get { return _pool.Count; }
    }

    public float AutoDestructWait
    {
        get { return _autoDestructWait; }
        set { _autoDestructWait = value; }
    }

    public ObjectPoolV2(int capacity, bool trackObjects, 
        Allocator allocator = null,
        Initializer initializer = null,
        Destructor destructor = null,
        Deactivator deactivator = null)
    {
        _allocator = allocator;
        _initializer = initializer;
        _destructor = destructor;
        _deactivator = deactivator;

        _poolCapacity = capacity;
        _pool = new DL.Collections.FastArray<CacheItem>(capacity);
        _cacheMem = new DL.Collections.FastArray<CacheItem>();
        if (trackObjects)
        {
            _trackedObjects = new DL.Collections.FastArray<T>();
        }
    }
    
    private class CacheItem
    {
        public T obj;
        public float reclaimTime;
        public int frame;
    }
        
    public virtual T GetOrCreate()
    {
        T ins;
        // Reused objects get the initializer with firstInit false, and new ones from the allocator
        // get true. The allocator must be set whenever no idle object is eligible.
        if (PopReusableCacheItem(out ins))
        {
            _trackedObjects?.Add(ins);
            _initializer?.Invoke(ins, false);
            return ins;
        }
            
        var item = _allocator.Invoke();
        _trackedObjects?.Add(item);
        _initializer?.Invoke(item, true);
        return item;
    }

    public virtual void PreCreate(int n, bool deactivate = true)
    {
        for (var i = 0; i < n ; i++)
        {
            var item = _allocator.Invoke();
            _trackedObjects?.Add(item);
            var cacheItem = AllocCacheItem();
            cacheItem.obj = item;
            // The reclaim time is pushed a day (86400 seconds) ahead, so AutoDestruct leaves
            // pre-created objects alone until that day plus AutoDestructWait has passed. PreCreate
            // does not check PoolCapacity.
            cacheItem.reclaimTime = Time.time + 86400;
            cacheItem.frame = Time.frameCount;
            _pool.Add(cacheItem);
            if (deactivate)
            {
                _deactivator?.Invoke(item);
            }
        }
    }

    public virtual void Reclaim(T target, float autoDestroyTime = -1)
    {
        // clear from tracked object list
        if (null != _trackedObjects)
        {
            // An object not in the tracked list is logged as an error but is still pooled or
            // destroyed below.
            var index = _trackedObjects.IndexOf(target);
            if (index < 0)
            {
                DORLABEX.Logging.SLog.Error("Strange object found!!", 
                    "/Volumes/brivario-mobile-storage-01/System/JenkinsHome/jenkins/workspace/FishIdle/FishIdle-src/Assets/000_FishIdle/Scripts/Fish/FishGame/GameUtility/ObjectPoolV2.cs"); 
            }
            else
            {
                _trackedObjects.RemoveAt(index);
            }
        }

        // Below capacity the object is deactivated and kept; at capacity it is passed to the
        // destructor instead.
        if (_pool.Count < _poolCapacity)
        {
            _deactivator?.Invoke(target);
            var cacheItem = AllocCacheItem();
            cacheItem.obj = target;
            cacheItem.reclaimTime = Time.time;
            cacheItem.frame = Time.frameCount;
            _pool.Add(cacheItem);
        }
        else
        {
            _destructor?.Invoke(target);
        }
    }

    // 清理所有被pool管理的物体，但是不负责清理别处泄露出的物体
    public virtual void Cleanup(bool destructObjInPool = false, bool destructTracked = true)
    {
        // Tracked objects are destroyed only when a destructor exists, and the list is cleared
        // either way. Idle pooled objects are destroyed only on request, but the pool is always
        // emptied.
        if (destructTracked && null != _trackedObjects)
        {
            if (null != _destructor)
            {
                var count = _trackedObjects.Count;
                for (var i = 0; i < count; i++)
                {
                    _destructor?.Invoke(_trackedObjects[i]);
                }    
            }
        }
        _trackedObjects?.Clear();
        
        
        // 需要destroy封存的物体时才会销毁池内物体
        if (destructObjInPool && null != _destructor)
        {
            foreach (var cacheItem in _pool)
            {
                _destructor(cacheItem.obj);
            }
        }
        _pool.Clear();
    }

    public virtual void AutoDestruct()
    {
        if (_autoDestructWait < 0)
            return;

        var now = Time.time;
        var count = _pool.Count;
        var i = 0;
        while (i < count)
        {
            var item = _pool[i];
            // With AutoDestructWait 30, an item reclaimed at time 100 is destroyed by a call at
            // 130 or later; a negative wait turns this off. The index advances only when nothing
            // was removed.
            if (now - item.reclaimTime >= _autoDestructWait)
            {
                if (null != _destructor) _destructor(item.obj);
                _pool.RemoveAt(i);
                ReleaseCacheItem(item);
                count--;
            }
            else
            {
                ++i;
            }
        }
    }

    private CacheItem AllocCacheItem()
    {
        CacheItem item;
        if (_cacheMem.Count > 0)
        {
            item = _cacheMem.Pop();
        } else {
            item = new CacheItem();
        }

        return item;
    }

    private void ReleaseCacheItem(CacheItem item)
    {
        // Wrappers beyond 16 are dropped, and kept ones have obj cleared so they hold no
        // reference.
        if (_cacheMem.Count < 16)
        {
            item.obj = TNull;
            _cacheMem.Add(item);    
        }
    }

    private bool PopReusableCacheItem(out T result)
    {
        if (_pool.Count > 0)
        {
            var frame = Time.frameCount;
            // Scans from the newest idle item. An item stamped in frame 10 becomes eligible from
            // frame 12, so nothing reclaimed in this frame or the previous one is handed out.
            for (var i = _pool.Count - 1; i >= 0; i--)
            {
                // 解决正在回收的对象又被创建出来，最后发生错误
                if (frame > _pool[i].frame + 1)
                {
                    var item = _pool[i];
                    result = item.obj;
                    _pool.RemoveAt(i);
                    ReleaseCacheItem(item);
                    return true;
                }
            }
        }

        result = TNull;
        return false;
    }
}
