// Stand-in for Prism's Prism.Common.ParametersBase (Prism is not served here): the key/value list behind navigation and dialog parameters.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase() { }

        /// <summary>Reads "a=1&amp;b=2" (a leading '?' is skipped); the values are the unescaped strings.</summary>
        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;

            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                var value = index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1));
                Add(key, value);
            }
        }

        public object this[string key]
        {
            get
            {
                foreach (var entry in entries)
                {
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal)) return entry.Value;
                }
                return null;
            }
        }

        public int Count => entries.Count;

        public void Add(string key, object value) => entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => entries.Exists(x => string.Equals(x.Key, key, StringComparison.Ordinal));

        /// <summary>True when the key is there and its value is a T (or null).</summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in entries)
            {
                if (!string.Equals(entry.Key, key, StringComparison.Ordinal)) continue;

                if (entry.Value is T typed)
                {
                    value = typed;
                    return true;
                }
                if (entry.Value == null && default(T) == null)
                {
                    value = default;
                    return true;
                }
                break;
            }
            value = default;
            return false;
        }

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
