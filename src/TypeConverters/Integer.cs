/*
 * Converts an int for the TypeConverter<int> contract by implicit widening. Long, double and
 * decimal hold every int exactly, while float keeps 24 bits of precision, so values above 16777216
 * may round.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Integer : TypeConverter<int>
    {
        public override string ToString(int v)
        {
            return v.ToString();
        }


        public override int ToInteger(int s)
        {
            return s;
        }

        public override double ToDouble(int s)
        {
            return s;
        }

        public override long ToLong(int s)
        {
            return s;
        }

        public override decimal ToDecimal(int s)
        {
            return s;
        }

        public override float ToFloat(int s)
        {
            return s;
        }

        public override bool ToBool(int v)
        {
            // Only exactly 1 is true; 2 or -1 give false.
            return v == 1;
        }

        public override DateTime ToDateTime(int v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
