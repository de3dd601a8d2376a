using System;

namespace Selmelio.Core.TypeConverters
{
    /// <summary>
    /// Base of every converter: To hands a T on to the typed conversions below.
    /// </summary>
    public abstract class TypeConverter<T> : iTypeConverter
    {
        public Type Type => typeof(T);

        public bool To<TOut>(object value, out TOut output)
        {
            // The output is set first, so every false return leaves default(TOut).
            output = default(TOut);
            // A null value never matches the pattern, nor does a value of another type, so the
            // converter declines instead of throwing.
            if (!(value is T v))
                return false;

            // A value already of the target type is passed through untouched. For example, a
            // TimeSpan of 3 ticks asked for as a TimeSpan keeps its ticks instead of going through
            // seconds.
            if (value is TOut same)
            {
                output = same;
                return true;
            }

            object result;
            var type = typeof(TOut);
            if (type == typeof(string)) result = ToString(v);
            else if (type == typeof(int)) result = ToInteger(v);
            else if (type == typeof(double)) result = ToDouble(v);
            else if (type == typeof(long)) result = ToLong(v);
            else if (type == typeof(decimal)) result = ToDecimal(v);
            else if (type == typeof(float)) result = ToFloat(v);
            else if (type == typeof(bool)) result = ToBool(v);
            else if (type == typeof(DateTime)) result = ToDateTime(v);
            else if (type == typeof(DateTimeOffset)) result = ToDateTimeOffset(v);
            // TypePopulator writes a TimeSpan as total seconds.
            else if (type == typeof(TimeSpan)) result = TimeSpan.FromSeconds(ToDouble(v));
            else return false;

            // Each branch boxes exactly a TOut, so this cast only unboxes.
            output = (TOut) result;
            return true;
        }

        public abstract string ToString(T v);
        public abstract int ToInteger(T s);
        public abstract double ToDouble(T s);
        public abstract long ToLong(T s);
        public abstract decimal ToDecimal(T s);
        public abstract float ToFloat(T s);
        public abstract bool ToBool(T v);
        public abstract DateTime ToDateTime(T v);

        /// <summary>
        /// Uses the implicit DateTime conversion, which gives a zero offset for a UTC value and the
        /// local offset otherwise.
        /// </summary>
        public virtual DateTimeOffset ToDateTimeOffset(T v)
        {
            return ToDateTime(v);
        }
    }
}
