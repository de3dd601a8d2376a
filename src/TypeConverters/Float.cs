/*
 * Converts a float for the TypeConverter<float> contract by plain casts. The int and long casts
 * truncate toward zero, and the double form widens the value exactly. ToBool is true only for
 * exactly 1.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Float : TypeConverter<float>
    {
        public override string ToString(float v)
        {
            return v.ToString();
        }


        public override int ToInteger(float s)
        {
            return (int) s;
        }

        public override double ToDouble(float s)
        {
            return s;
        }

        public override long ToLong(float s)
        {
            return (long) s;
        }

        public override decimal ToDecimal(float s)
        {
            // Casting to decimal throws OverflowException for NaN, infinity or magnitudes beyond
            // decimal's range.
            return (decimal) s;
        }

        public override float ToFloat(float s)
        {
            return s;
        }

        public override bool ToBool(float v)
        {
            return v == 1;
        }

        public override DateTime ToDateTime(float v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
