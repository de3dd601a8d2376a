/*
 * Converts a nullable int. When no value is set, every numeric form falls back to 0 and ToBool
 * returns false.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class IntegerNullable : TypeConverter<int?>
    {
        public override string ToString(int? v)
        {
            // For null this gives an empty string, unlike the nullable double converter, which
            // returns null.
            return v.ToString();
        }


        public override int ToInteger(int? s)
        {
            return s ?? 0;
        }

        public override double ToDouble(int? s)
        {
            return s ?? 0;
        }

        public override long ToLong(int? s)
        {
            return s ?? 0;
        }

        public override decimal ToDecimal(int? s)
        {
            return s ?? 0;
        }

        public override float ToFloat(int? s)
        {
            return s ?? 0;
        }

        public override bool ToBool(int? v)
        {
            return v != null && v == 1;
        }

        public override DateTime ToDateTime(int? v)
        {
            // A set value is read as ticks. A negative value makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return v != null ? new DateTime((long) v) : DateTimeExtensions.Never;
        }
    }
}
