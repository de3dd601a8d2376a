/*
 * Converts a bool for the shared TypeConverter<bool> contract. True becomes 1 and false becomes 0
 * in every numeric type, and the string form is "1" or "0".
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Boolean : TypeConverter<bool>
    {
        public override string ToString(bool v)
        {
            return !v ? "0" : "1";
        }


        public override int ToInteger(bool s)
        {
            return s ? 1 : 0;
        }

        public override double ToDouble(bool s)
        {
            return s ? 1 : 0;
        }

        public override long ToLong(bool s)
        {
            return s ? 1 : 0;
        }

        public override decimal ToDecimal(bool s)
        {
            return s ? 1 : 0;
        }

        public override float ToFloat(bool s)
        {
            return s ? 1 : 0;
        }

        public override bool ToBool(bool v)
        {
            return v;
        }

        /// <summary>
        /// A bool carries no date, so this returns the DateTimeExtensions.Never sentinel that the
        /// other converters use for "no date".
        /// </summary>
        public override DateTime ToDateTime(bool v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
