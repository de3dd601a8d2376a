/*
 * Converts a decimal for the TypeConverter<decimal> contract by plain casts. The int and long
 * casts drop the fraction toward zero, so 2.9m becomes 2. They throw OverflowException when the
 * value is out of range.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Decimal : TypeConverter<decimal>
    {
        public override string ToString(decimal v)
        {
            return v.ToString();
        }


        public override int ToInteger(decimal s)
        {
            return (int) s;
        }

        public override double ToDouble(decimal s)
        {
            return (double) s;
        }

        public override long ToLong(decimal s)
        {
            return (long) s;
        }

        public override decimal ToDecimal(decimal s)
        {
            return s;
        }

        public override float ToFloat(decimal s)
        {
            return (float) s;
        }

        public override bool ToBool(decimal v)
        {
            // Only a value equal to 1 is true. 1.00m also counts, because decimal equality ignores
            // scale, but 2 or 0.5m give false.
            return v == decimal.One;
        }

        public override DateTime ToDateTime(decimal v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
