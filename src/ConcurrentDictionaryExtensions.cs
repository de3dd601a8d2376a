/*
 * Convenience wrappers over ConcurrentDictionary that return defaults or quietly skip failed
 * operations instead of exposing the Try pattern. They also copy entries into a plain Dictionary
 * or a ConcurrentBag.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Selmelio.Core
{
    public static class ConcurrentDictionaryExtensions
    {

        public static TValue Get<TKey,TValue>(this ConcurrentDictionary<TKey,TValue> dict, TKey key)
        {
            TValue value;
            if (dict.TryGetValue(key, out value))
                return value;

            // A missing key and a stored default, e.g. 0 for int, look the same to the caller.
            return default(TValue);
        }

        public static void Set<TKey,TValue>(this ConcurrentDictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            if (dict.TryAdd(key, value))
                return;

            TValue oldvalue;
            // TryUpdate writes only while the value still equals the one just read; a change or
            // removal by another thread in between leaves the dictionary unchanged.
            if (dict.TryGetValue(key, out oldvalue))
                dict.TryUpdate(key, value, oldvalue);
        }

        public static void Remove<TKey,TValue>(this ConcurrentDictionary<TKey,TValue> dict, TKey key)
        {
            TValue value;
            dict.TryRemove(key, out value);
        }
        

        public static Dictionary<TKey,TValue> ToDictionary<TKey,TValue>(this ConcurrentDictionary<TKey, TValue> dict)
        {
            Dictionary<TKey,TValue> result = new Dictionary<TKey, TValue>();
            // Enumeration does not throw on concurrent changes, so the copy may mix states from
            // before and after them.
            foreach (KeyValuePair<TKey,TValue> pair in dict)
            {
                result[pair.Key] = pair.Value;
            }

            return result;
        }

        public static ConcurrentBag<T> ToBag<T>(this IEnumerable<T> items)
        {
            ConcurrentBag<T> bag = new ConcurrentBag<T>();
            foreach (T item in items)
                bag.Add(item);

            return bag;
        }
    }
}
