/*
 * Wraps a Signal of 0 to 4 arguments in a struct whose only state is a reference to it. Each of
 * the five structs forwards Add, Remove, RemoveAll and Emit to that Signal. Copies taken after the
 * first Add share one handler list, while a copy taken before it gets its own Signal when Add runs
 * on it.
 */
namespace DORLABEX.EventDispacher
{
    /// <summary>
    /// The event field type the game declares everywhere. A struct, so a field of it needs no
    /// initialiser: the Signal behind it is created on the first Add, and Remove, RemoveAll and
    /// Emit before that do nothing. Lower order runs first; 1000 is the usual order.
    /// </summary>
    public struct LazySignal
    {
        /// <summary>
        /// A default value of the struct, with this null, is a valid empty signal.
        /// </summary>
        private Signal _signal;

        /// <summary>
        /// Add assigns _signal on the struct itself, so it must run on the field and not on a copy:
        /// a LazySignal read through a property, a readonly field or a by-value parameter gets its
        /// Signal on the copy, and that Signal is lost.
        /// </summary>
        public void Add(SignalHandler handler, int order = 1000, bool oneshot = false)
        {
            if (_signal == null)
                _signal = new Signal();
            // order goes in as the Signal's priority and the context is null, so these handlers
            // can be told apart only by their delegate.
            _signal.Add(handler, null, order, oneshot);
        }

        public void Remove(SignalHandler handler)
        {
            if (_signal != null)
                _signal.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_signal != null)
                _signal.RemoveAll();
        }

        public void Emit()
        {
            if (_signal != null)
                _signal.Emit();
        }
    }

    /// <summary>
    /// LazySignal with 1 argument.
    /// </summary>
    public struct LazySignal<T1>
    {
        private Signal<T1> _signal;

        public void Add(SignalHandler<T1> handler, int order = 1000, bool oneshot = false)
        {
            if (_signal == null)
                _signal = new Signal<T1>();
            _signal.Add(handler, null, order, oneshot);
        }

        public void Remove(SignalHandler<T1> handler)
        {
            if (_signal != null)
                _signal.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_signal != null)
                _signal.RemoveAll();
        }

        public void Emit(T1 arg1)
        {
            if (_signal != null)
                _signal.Emit(arg1);
        }
    }

    /// <summary>
    /// LazySignal with 2 arguments.
    /// </summary>
    public struct LazySignal<T1, T2>
    {
        private Signal<T1, T2> _signal;

        public void Add(SignalHandler<T1, T2> handler, int order = 1000, bool oneshot = false)
        {
            if (_signal == null)
                _signal = new Signal<T1, T2>();
            _signal.Add(handler, null, order, oneshot);
        }

        public void Remove(SignalHandler<T1, T2> handler)
        {
            if (_signal != null)
                _signal.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_signal != null)
                _signal.RemoveAll();
        }

        public void Emit(T1 arg1, T2 arg2)
        {
            if (_signal != null)
                _signal.Emit(arg1, arg2);
        }
    }

    /// <summary>
    /// LazySignal with 3 arguments.
    /// </summary>
    public struct LazySignal<T1, T2, T3>
    {
        private Signal<T1, T2, T3> _signal;

        public void Add(SignalHandler<T1, T2, T3> handler, int order = 1000, bool oneshot = false)
        {
            if (_signal == null)
                _signal = new Signal<T1, T2, T3>();
            _signal.Add(handler, null, order, oneshot);
        }

        public void Remove(SignalHandler<T1, T2, T3> handler)
        {
            if (_signal != null)
                _signal.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_signal != null)
                _signal.RemoveAll();
        }

        public void Emit(T1 arg1, T2 arg2, T3 arg3)
        {
            if (_signal != null)
                _signal.Emit(arg1, arg2, arg3);
        }
    }

    /// <summary>
    /// LazySignal with 4 arguments.
    /// </summary>
    public struct LazySignal<T1, T2, T3, T4>
    {
        private Signal<T1, T2, T3, T4> _signal;

        public void Add(SignalHandler<T1, T2, T3, T4> handler, int order = 1000, bool oneshot = false)
        {
            if (_signal == null)
                _signal = new Signal<T1, T2, T3, T4>();
            _signal.Add(handler, null, order, oneshot);
        }

        public void Remove(SignalHandler<T1, T2, T3, T4> handler)
        {
            if (_signal != null)
                _signal.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_signal != null)
                _signal.RemoveAll();
        }

        public void Emit(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (_signal != null)
                _signal.Emit(arg1, arg2, arg3, arg4);
        }
    }
}
