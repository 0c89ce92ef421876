/*
 * Dispatches callbacks to registered handlers through four classes, one for each handler arity
 * from zero to three arguments, all sharing the same logic. Each signal creates a backend that
 * stores receivers, and Add and the remove calls only forward to it. Emit walks the backend's
 * receiver list, skips purged entries, runs each handler, then marks one-shot receivers purged. An
 * emitting counter on the backend lets a handler emit the same signal again, and only the
 * outermost Emit calls ProcessPendings and then Purge. interruptable decides whether an interrupt
 * exception stops the pass, and safeMode decides whether other exceptions are rethrown.
 */
using System;
using System.Collections.Generic;
using DORLABEX.Logging;

namespace DORLABEX.EventDispacher
{
    public class Signal
    {
        /// <summary>
        /// When true, a SignalInterruptor thrown by a handler ends the current Emit pass; when
        /// false it is caught and the next handler still runs.
        /// </summary>
        protected bool _interruptable;
        /// <summary>
        /// When true, other handler exceptions are logged and swallowed so later handlers still
        /// run; when false they are logged and rethrown after EndEmit.
        /// </summary>
        protected bool _safeMode;
        /// <summary>
        /// Null until the first Add, so a signal that never had a handler allocates no backend; the
        /// remove calls and Emit check for null and then do nothing.
        /// </summary>
        internal SignalBackend<SignalHandler> _backend;

        public virtual bool interruptable
        {
            get { return _interruptable; }
            set { _interruptable = value; }
        }

        public virtual bool safeMode
        {
            get { return _safeMode; }
            set { _safeMode = value; }
        }

        /// <summary>
        /// Creates the backend on first use, then stores all four values through Insert; this
        /// method applies no ordering itself.
        /// </summary>
        public void Add(SignalHandler handler, object context = null, int priority = 1000, bool oneshot = false)
        {
            if (_backend == null)
                _backend = new SignalBackend<SignalHandler>();
            _backend.Insert(handler, context, priority, oneshot);
        }

        public void Remove(SignalHandler handler)
        {
            if (_backend != null)
                _backend.Remove(handler);
        }

        [Obsolete("context参数即将废弃")]
        public void RemoveByContext(object context)
        {
            if (_backend != null)
            {
                _backend.RemoveByContext(context);
            }
        }

        public void RemoveAll()
        {
            if (_backend != null)
            {
                _backend.Clear();
            }
        }

        /// <summary>
        /// Runs the handlers in list order; with no backend it returns at once, so emitting a
        /// signal that never had an Add is a no-op.
        /// </summary>
        public void Emit()
        {
            if (_backend == null)
            {
                return;
            }

            // Raised before any handler runs, so a handler that emits this same signal sees a
            // count above zero. Example: the outer Emit sets 1, a nested Emit from a handler sets
            // 2, drops back to 1 and skips the pending and purge step, and the outer call runs
            // that step when it reaches 0.
            _backend.emitting++;
            var _receivers = _backend.receiviers;

            // The count is read once, so receivers appended to the list while handlers run are not
            // visited in this pass.
            int cnt = _receivers != null ? _receivers.Count : 0;
            for (int i = 0; i < cnt; i++)
            {
                SignalReceiver<SignalHandler> receiver = _receivers[i];
                // Purged entries stay in the list until Purge runs, so they are skipped here; this
                // keeps a one-shot handler that already fired in a nested Emit from running again
                // in the outer loop.
                if (!receiver.purged)
                {
                    try
                    {
                        receiver.handler();
                    }
                    catch (SignalInterruptor)
                    {
                        // With interruptable off, the interrupt is swallowed and the loop goes on
                        // to the one-shot check. With it on, the break also skips that check, so
                        // the interrupting receiver is not marked purged. The counter is still
                        // lowered below.
                        if (_interruptable)
                            break;
                    }
                    catch (Exception e)
                    {
                        // Logged before the safeMode choice, so the failure is reported whether or
                        // not it is rethrown, in builds where TLog.Error is compiled in.
                        TLog.Error("SignalException", e.Message + "\n" + e.StackTrace);
                        if (!_safeMode)
                        {
                            // Rethrowing skips the decrement and the pending and purge step below,
                            // so the backend's EndEmit is called in their place before the
                            // exception leaves.
                            _backend.EndEmit();
                            throw e;
                        }
                    }

                    // Marked rather than removed, so the list indices used by this loop and any
                    // outer loop do not shift before Purge.
                    if (receiver.oneshot)
                        receiver.purged = true;
                }
            }

            _backend.emitting--;
            // Only the outermost Emit reaches zero here, and ProcessPendings runs before Purge
            // drops purged receivers.
            if (_backend.emitting == 0)
            {
                _backend.ProcessPendings();
                _backend.Purge();
            }
        }
    }

    /// <summary>
    /// Same dispatch as Signal, with one argument; the field, flag and counter rules match.
    /// </summary>
    public class Signal<T1>
    {
        protected bool _interruptable;
        protected bool _safeMode;
        internal SignalBackend<SignalHandler<T1>> _backend;

        public virtual bool interruptable
        {
            get { return _interruptable; }
            set { _interruptable = value; }
        }

        public virtual bool safeMode
        {
            get { return _safeMode; }
            set { _safeMode = value; }
        }

        public void Add(SignalHandler<T1> handler, object context = null, int priority = 1000, bool oneshot = false)
        {
            if (_backend == null)
                _backend = new SignalBackend<SignalHandler<T1>>();
            _backend.Insert(handler, context, priority, oneshot);
        }

        public void Remove(SignalHandler<T1> handler)
        {
            if (_backend != null)
                _backend.Remove(handler);
        }


        [Obsolete("context参数即将废弃")]
        public void RemoveByContext(object context)
        {
            if (_backend != null)
            {
                _backend.RemoveByContext(context);
            }
        }

        public void RemoveAll()
        {
            if (_backend != null)
            {
                _backend.Clear();
            }
        }

        /// <summary>
        /// The same arg1 value goes to every handler in the pass, so changes a handler makes to a
        /// reference-type argument are seen by the handlers after it.
        /// </summary>
        public void Emit(T1 arg1)
        {
            if (_backend == null)
            {
                return;
            }

            _backend.emitting++;
            var _receivers = _backend.receiviers;

            int cnt = _receivers != null ? _receivers.Count : 0;
            for (int i = 0; i < cnt; i++)
            {
                SignalReceiver<SignalHandler<T1>> receiver = _receivers[i];
                if (!receiver.purged)
                {
                    try
                    {
                        receiver.handler(arg1);
                    }
                    catch (SignalInterruptor)
                    {
                        if (_interruptable)
                            break;
                    }
                    catch (Exception e)
                    {
                        TLog.Error("SignalException", e.Message + "\n" + e.StackTrace);
                        if (!_safeMode)
                        {
                            _backend.EndEmit();
                            throw e;
                        }
                    }

                    if (receiver.oneshot)
                        receiver.purged = true;
                }
            }

            _backend.emitting--;
            if (_backend.emitting == 0)
            {
                _backend.ProcessPendings();
                _backend.Purge();
            }
        }
    }

    /// <summary>
    /// Two-argument form of the same dispatch; Add, removal and Emit follow the Signal rules
    /// unchanged.
    /// </summary>
    public class Signal<T1, T2>
    {
        protected bool _interruptable;
        protected bool _safeMode;
        internal SignalBackend<SignalHandler<T1, T2>> _backend;

        public virtual bool interruptable
        {
            get { return _interruptable; }
            set { _interruptable = value; }
        }

        public virtual bool safeMode
        {
            get { return _safeMode; }
            set { _safeMode = value; }
        }

        public void Add(SignalHandler<T1, T2> handler, object context = null, int priority = 1000, bool oneshot = false)
        {
            if (_backend == null)
                _backend = new SignalBackend<SignalHandler<T1, T2>>();
            _backend.Insert(handler, context, priority, oneshot);
        }

        public void Remove(SignalHandler<T1, T2> handler)
        {
            if (_backend != null)
                _backend.Remove(handler);
        }

        [Obsolete("context参数即将废弃")]
        public void RemoveByContext(object context)
        {
            if (_backend != null)
            {
                _backend.RemoveByContext(context);
            }
        }

        public void RemoveAll()
        {
            if (_backend != null)
            {
                _backend.Clear();
            }
        }

        public void Emit(T1 arg1, T2 arg2)
        {
            if (_backend == null)
            {
                return;
            }

            _backend.emitting++;
            var _receivers = _backend.receiviers;

            int cnt = _receivers != null ? _receivers.Count : 0;
            for (int i = 0; i < cnt; i++)
            {
                SignalReceiver<SignalHandler<T1, T2>> receiver = _receivers[i];
                if (!receiver.purged)
                {
                    try
                    {
                        receiver.handler(arg1, arg2);
                    }
                    catch (SignalInterruptor)
                    {
                        if (_interruptable)
                            break;
                    }
                    catch (Exception e)
                    {
                        TLog.Error("SignalException", e.Message + "\n" + e.StackTrace);
                        if (!_safeMode)
                        {
                            _backend.EndEmit();
                            throw e;
                        }
                    }

                    if (receiver.oneshot)
                        receiver.purged = true;
                }
            }

            // A handler exception rethrown above never reaches this decrement; that path calls
            // EndEmit instead.
            _backend.emitting--;
            if (_backend.emitting == 0)
            {
                _backend.ProcessPendings();
                _backend.Purge();
            }
        }
    }

    /// <summary>
    /// Three-argument form of the same dispatch, with the same lazy backend and re-entrancy
    /// counter.
    /// </summary>
    public class Signal<T1, T2, T3>
    {
        protected bool _interruptable;
        protected bool _safeMode;
        internal SignalBackend<SignalHandler<T1, T2, T3>> _backend;

        public virtual bool interruptable
        {
            get { return _interruptable; }
            set { _interruptable = value; }
        }

        public virtual bool safeMode
        {
            get { return _safeMode; }
            set { _safeMode = value; }
        }

        public void Add(SignalHandler<T1, T2, T3> handler, object context = null, int priority = 1000, bool oneshot = false)
        {
            if (_backend == null)
                _backend = new SignalBackend<SignalHandler<T1, T2, T3>>();
            _backend.Insert(handler, context, priority, oneshot);
        }

        public void Remove(SignalHandler<T1, T2, T3> handler)
        {
            if (_backend != null)
                _backend.Remove(handler);
        }

        [Obsolete("context参数即将废弃")]
        public void RemoveByContext(object context)
        {
            if (_backend != null)
            {
                _backend.RemoveByContext(context);
            }
        }

        public void RemoveAll()
        {
            if (_backend != null)
            {
                _backend.Clear();
            }
        }

        public void Emit(T1 arg1, T2 arg2, T3 arg3)
        {
            if (_backend == null)
            {
                return;
            }

            _backend.emitting++;
            var _receivers = _backend.receiviers;
            
            // As in the other forms, receivers added past this count during the pass wait for the
            // next Emit.
            int cnt = _receivers != null ? _receivers.Count : 0;
            for (int i = 0; i < cnt; i++)
            {
                SignalReceiver<SignalHandler<T1, T2, T3>> receiver = _receivers[i];
                if (!receiver.purged)
                {
                    try
                    {
                        receiver.handler(arg1, arg2, arg3);
                    }
                    catch (SignalInterruptor)
                    {
                        if (_interruptable)
                            break;
                    }
                    catch (Exception e)
                    {
                        TLog.Error("SignalException", e.Message + "\n" + e.StackTrace);
                        if (!_safeMode)
                        {
                            _backend.EndEmit();
                            throw e;
                        }
                    }

                    if (receiver.oneshot)
                        receiver.purged = true;
                }
            }

            _backend.emitting--;
            if (_backend.emitting == 0)
            {
                _backend.ProcessPendings();
                _backend.Purge();
            }
        }
    }
}
