using System.Collections.Generic;
using Selmelio.Core.TypeConverters;

namespace Selmelio.Core
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value of key, or null when the record has no such key.
        /// </summary>
        public static string Get(this Dictionary<string, string> record, string key)
        {
            return record.TryGetValue(key, out var value) ? value : null;
        }

        public static T Get<T>(this Dictionary<string, string> record, string key)
        {
            return Converters.To<T>(record.Get(key));
        }
    }
}
