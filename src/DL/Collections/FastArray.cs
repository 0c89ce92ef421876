/*
 * Keeps items in a backing array plus a count, and only the slots below the count hold items. Add
 * doubles the array when it is full. RemoveAt, Pop and Clear reset the freed slots to default, so
 * the array holds no references to removed items. Remove finds the first match through IndexOf and
 * then shifts the tail with RemoveAt.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DL.Collections
{
    /// <summary>
    /// A growable array without List's version checks. RemoveAt shifts the tail down, so the order
    /// is kept; Pop takes the last item.
    /// </summary>
    public class FastArray<T> : IEnumerable<T>
    {
        private T[] _items;
        private int _count;

        public FastArray() : this(8) { }

        public FastArray(int capacity)
        {
            // Math.Max keeps at least one slot, so the doubling in Add never turns a zero-length
            // array into another zero-length one.
            _items = new T[Math.Max(capacity, 1)];
        }

        public int Count => _count;

        public T this[int index]
        {
            get
            {
                // The uint cast turns a negative index into a large value, so one comparison
                // rejects indexes below zero and indexes at or past the count.
                if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException(nameof(index));
                return _items[index];
            }
            set
            {
                if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException(nameof(index));
                _items[index] = value;
            }
        }

        public void Add(T item)
        {
            if (_count == _items.Length) Array.Resize(ref _items, _items.Length * 2);
            _items[_count++] = item;
        }

        public void RemoveAt(int index)
        {
            if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException(nameof(index));
            _count--;
            // Example: with a count of 5, removing index 1 makes the count 4 and moves items 2..4
            // to 1..3; removing the last item copies nothing.
            if (index < _count) Array.Copy(_items, index + 1, _items, index, _count - index);
            _items[_count] = default;
        }

        public bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        public T Pop()
        {
            if (_count == 0) throw new InvalidOperationException("FastArray is empty");
            var item = _items[--_count];
            _items[_count] = default;
            return item;
        }

        public int IndexOf(T item)
        {
            return Array.IndexOf(_items, item, 0, _count);
        }

        public bool Contains(Predicate<T> match)
        {
            for (var i = 0; i < _count; i++)
                if (match(_items[i])) return true;
            return false;
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _count);
            _count = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < _count; i++) yield return _items[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
