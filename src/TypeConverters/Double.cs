/*
 * Converts a double for the TypeConverter<double> contract by plain casts. The int and long casts
 * truncate toward zero, so 2.9 becomes 2 and -2.9 becomes -2. Dates return
 * DateTimeExtensions.Never.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Double : TypeConverter<double>
    {
        public override string ToString(double v)
        {
            return v.ToString();
        }


        public override int ToInteger(double s)
        {
            return (int) s;
        }

        public override double ToDouble(double s)
        {
            return s;
        }

        public override long ToLong(double s)
        {
            return (long) s;
        }

        public override decimal ToDecimal(double s)
        {
            // The decimal cast throws OverflowException for NaN, infinity or magnitudes beyond
            // decimal's range.
            return (decimal) s;
        }

        public override float ToFloat(double s)
        {
            return (float) s;
        }

        public override bool ToBool(double v)
        {
            // The comparison is exact, so only 1.0 is true and 0.9999999 is false.
            return v == 1d;
        }

        public override DateTime ToDateTime(double v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
