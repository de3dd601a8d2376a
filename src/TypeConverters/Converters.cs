using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selmelio.Core.TypeConverters
{
    /// <summary>
    /// One instance of each converter of this library, chosen by the runtime type of the value.
    /// </summary>
    public static class Converters
    {
        private static readonly Dictionary<Type, iTypeConverter> Instances = typeof(iTypeConverter).Assembly.GetTypes()
            .TypesFor<iTypeConverter>()
            .Select(t => (iTypeConverter) Activator.CreateInstance(t))
            .ToDictionary(c => c.Type);

        /// <summary>
        /// Null is read as a database null and a string through StringBuilder_; a value with no
        /// converter gives default(T).
        /// </summary>
        public static T To<T>(object value)
        {
            if (value == null)
                value = DBNull.Value;
            else if (value is string s)
                value = new StringBuilder(s);

            return Instances.TryGetValue(value.GetType(), out var converter) && converter.To(value, out T output)
                ? output
                : default(T);
        }

        public static bool ToBool(object value)
        {
            return To<bool>(value);
        }
    }
}
