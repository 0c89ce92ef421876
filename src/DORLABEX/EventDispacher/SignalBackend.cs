using System.Collections.Generic;

namespace DORLABEX.EventDispacher
{
    /// <summary>
    /// One handler held by a backend. A class, so Emit can mark the entry it reads from the list.
    /// </summary>
    public class SignalReceiver<THandler> where THandler : class
    {
        public THandler handler;
        public object context;
        public int order;
        public bool oneshot;
        public bool purged;
    }

    /// <summary>
    /// The handler list of a signal, sorted by order: the lowest order runs first, equal orders
    /// run in the order they were added. While emitting is above 0 the list is never changed:
    /// new handlers wait in the pending list and removed ones are only marked purged, until the
    /// outermost Emit calls ProcessPendings and Purge.
    /// </summary>
    public class SignalBackend<THandler> where THandler : class
    {
        public int emitting;
        public List<SignalReceiver<THandler>> receiviers = new List<SignalReceiver<THandler>>();
        private List<SignalReceiver<THandler>> _pendings = new List<SignalReceiver<THandler>>();

        public void Insert(THandler handler, object context, int order, bool oneshot)
        {
            var receiver = new SignalReceiver<THandler>
            {
                handler = handler, context = context, order = order, oneshot = oneshot
            };
            if (emitting > 0)
                _pendings.Add(receiver);
            else
                InsertSorted(receiver);
        }

        private void InsertSorted(SignalReceiver<THandler> receiver)
        {
            int i = receiviers.Count;
            while (i > 0 && receiviers[i - 1].order > receiver.order)
                i--;
            receiviers.Insert(i, receiver);
        }

        /// <summary>
        /// Removes every entry of this handler, also one added during the running Emit.
        /// </summary>
        public void Remove(THandler handler)
        {
            MarkPurged(r => r.handler.Equals(handler));
        }

        public void RemoveByContext(object context)
        {
            MarkPurged(r => ReferenceEquals(r.context, context));
        }

        public void Clear()
        {
            MarkPurged(r => true);
        }

        private void MarkPurged(System.Predicate<SignalReceiver<THandler>> match)
        {
            foreach (var r in receiviers)
                if (match(r))
                    r.purged = true;
            _pendings.RemoveAll(match);
            if (emitting == 0)
                Purge();
        }

        /// <summary>
        /// Ends an Emit pass that a handler's exception cut short, as its normal end would, so
        /// the signal does not stay "emitting" and keep later Adds pending for ever.
        /// </summary>
        public void EndEmit()
        {
            emitting--;
            if (emitting == 0)
            {
                ProcessPendings();
                Purge();
            }
        }

        public void ProcessPendings()
        {
            if (_pendings.Count == 0)
                return;
            var pendings = _pendings;
            _pendings = new List<SignalReceiver<THandler>>();
            foreach (var r in pendings)
                InsertSorted(r);
        }

        public void Purge()
        {
            receiviers.RemoveAll(r => r.purged);
        }
    }
}
