using System.Collections.Generic;

namespace DL.Cache
{
    /// <summary>
    /// Reused lists. Release clears the list, keeps it for the next Create and nulls the caller's
    /// reference so it cannot be used after release.
    /// </summary>
    public static class ListPool<T>
    {
        private static readonly Stack<List<T>> _free = new Stack<List<T>>();

        public static List<T> Create()
        {
            return _free.Count > 0 ? _free.Pop() : new List<T>();
        }

        public static void Release(ref List<T> list)
        {
            if (list == null) return;
            list.Clear();
            _free.Push(list);
            list = null;
        }
    }
}
