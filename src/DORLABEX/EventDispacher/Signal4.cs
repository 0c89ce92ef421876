/*
 * Calls the stored handlers with four arguments in the backend's order. The backend is made on the
 * first Add, and Emit counts nested passes in its emitting field so that handlers may Add or
 * Remove while it runs. A handler's SignalInterruptor ends the pass only on an interruptable
 * signal; any other exception is logged, then thrown again unless safeMode is set.
 */
using System;
using DORLABEX.Logging;

namespace DORLABEX.EventDispacher
{
    /// <summary>
    /// Same as Signal, with four arguments passed unchanged to every handler
    /// (GlobalEvent.TriggerFactoryFlyFish needs them).
    /// </summary>
    public class Signal<T1, T2, T3, T4>
    {
        protected bool _interruptable;
        protected bool _safeMode;
        internal SignalBackend<SignalHandler<T1, T2, T3, T4>> _backend;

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

        public void Add(SignalHandler<T1, T2, T3, T4> handler, object context = null, int priority = 1000, bool oneshot = false)
        {
            if (_backend == null)
                _backend = new SignalBackend<SignalHandler<T1, T2, T3, T4>>();
            _backend.Insert(handler, context, priority, oneshot);
        }

        public void Remove(SignalHandler<T1, T2, T3, T4> handler)
        {
            if (_backend != null)
                _backend.Remove(handler);
        }

        public void RemoveAll()
        {
            if (_backend != null)
            {
                _backend.Clear();
            }
        }

        public void Emit(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (_backend == null)
            {
                return;
            }

            _backend.emitting++;
            // Read once: while emitting is above 0 the backend does not change this list, so
            // handlers added during the pass are not called and cnt stays valid.
            var _receivers = _backend.receiviers;

            int cnt = _receivers != null ? _receivers.Count : 0;
            for (int i = 0; i < cnt; i++)
            {
                SignalReceiver<SignalHandler<T1, T2, T3, T4>> receiver = _receivers[i];
                // Skips a handler removed earlier in this pass, or a oneshot one already used.
                if (!receiver.purged)
                {
                    try
                    {
                        receiver.handler(arg1, arg2, arg3, arg4);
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
                            // The throw skips the decrement at the end of this method, so EndEmit
                            // does it instead.
                            _backend.EndEmit();
                            throw e;
                        }
                    }

                    if (receiver.oneshot)
                        receiver.purged = true;
                }
            }

            _backend.emitting--;
            // Only the outermost pass applies pending Adds and then drops purged entries.
            if (_backend.emitting == 0)
            {
                _backend.ProcessPendings();
                _backend.Purge();
            }
        }
    }
}
