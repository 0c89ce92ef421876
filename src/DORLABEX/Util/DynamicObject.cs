using System.Collections.Generic;

namespace DORLABEX.Util
{
    /// <summary>
    /// A bag of named values, e.g. the open arguments of a view (read with _argOpen.Get&lt;T&gt;).
    /// </summary>
    public class DynamicObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Set(string key, object value)
        {
            _values[key] = value;
        }

        /// <summary>
        /// default(T) when the key was never set.
        /// </summary>
        public T Get<T>(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? (T)value : default(T);
        }
    }
}
