/*
 * Converts a short for the TypeConverter<short> contract through Convert, which widens every short
 * without loss, so none of these numeric conversions can overflow. ToBool compares the value with
 * 1, and dates return DateTimeExtensions.Never.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Int16 : TypeConverter<short>
    {
        public override string ToString(short v)
        {
            return v.ToString();
        }


        public override int ToInteger(short s)
        {
            return Convert.ToInt32(s);
        }

        public override double ToDouble(short s)
        {
            return Convert.ToDouble(s);
        }

        public override long ToLong(short s)
        {
            return Convert.ToInt64(s);
        }

        public override decimal ToDecimal(short s)
        {
            return Convert.ToDecimal(s);
        }

        public override float ToFloat(short s)
        {
            // Every short fits in a float's 24-bit significand, so this conversion is exact.
            return Convert.ToSingle(s);
        }

        public override bool ToBool(short v)
        {
            return v.Equals(1);
        }

        public override DateTime ToDateTime(short v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
