using System;

namespace DL.Cache
{
    /// <summary>
    /// ObjectPoolV2 with plain one-argument delegates (the initializer runs on every object handed
    /// out, new or reused). The allocator and initializer given to GetOrCreate, and the destructor
    /// and deactivator given to Reclaim, replace the ones the pool holds from then on.
    /// </summary>
    public class ObjectPool<T> : ObjectPoolV2<T>
    {
        public ObjectPool(int capacity, bool trackObjects, Func<T> allocator = null, Action<T> initializer = null,
            Action<T> destructor = null, Action<T> deactivator = null)
            : base(capacity, trackObjects)
        {
            SetDelegates(allocator, initializer, destructor, deactivator);
        }

        public T GetOrCreate(Func<T> allocator = null, Action<T> initializer = null)
        {
            SetDelegates(allocator, initializer, null, null);
            return base.GetOrCreate();
        }

        public void Reclaim(T target, Action<T> destructor = null, Action<T> deactivator = null)
        {
            SetDelegates(null, null, destructor, deactivator);
            base.Reclaim(target);
        }

        private void SetDelegates(Func<T> allocator, Action<T> initializer, Action<T> destructor, Action<T> deactivator)
        {
            if (allocator != null) ObjAllocator = () => allocator();
            if (initializer != null) ObjInitializer = (obj, firstInit) => initializer(obj);
            if (destructor != null) ObjDestructor = obj => destructor(obj);
            if (deactivator != null) ObjDeactivator = obj => deactivator(obj);
        }
    }
}
