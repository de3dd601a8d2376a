/*
 * Converts a long for the TypeConverter<long> contract. The double, decimal and float forms widen
 * implicitly, and ToBool is true only for exactly 1.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Long : TypeConverter<long>
    {
        public override string ToString(long v)
        {
            return v.ToString();
        }


        public override int ToInteger(long s)
        {
            // In an unchecked context this cast keeps the low 32 bits, so 4294967297 becomes 1.
            return (int) s;
        }

        public override double ToDouble(long s)
        {
            return s;
        }

        public override long ToLong(long s)
        {
            return s;
        }

        public override decimal ToDecimal(long s)
        {
            return s;
        }

        public override float ToFloat(long s)
        {
            return s;
        }

        public override bool ToBool(long v)
        {
            return v == 1L;
        }

        public override DateTime ToDateTime(long v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
