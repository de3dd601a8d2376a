/*
 * Converts a nullable bool for the TypeConverter<bool?> contract. ToBool and the numeric forms
 * first pass the value through Converters.ToBool and then map its result to 1 or 0. Dates return
 * DateTimeExtensions.Never.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class BooleanNullable : TypeConverter<bool?>
    {
        public override string ToString(bool? v)
        {
            // A null value is written as false.ToString(), which is "False". A set value gives
            // "True" or "False", unlike the Boolean converter's "1" or "0".
            return v != null ? v.Value.ToString() : false.ToString();
        }


        public override int ToInteger(bool? s)
        {
            return Converters.ToBool(s).ToInteger();
        }

        public override double ToDouble(bool? s)
        {
            return Converters.ToBool(s) ? 1 : 0;
        }

        public override long ToLong(bool? s)
        {
            return Converters.ToBool(s) ? 1 : 0;
        }

        public override decimal ToDecimal(bool? s)
        {
            return Converters.ToBool(s) ? 1m : 0m;
        }

        public override float ToFloat(bool? s)
        {
            return Converters.ToBool(s) ? 1f : 0f;
        }

        public override bool ToBool(bool? v)
        {
            return Converters.ToBool(v);
        }

        public override DateTime ToDateTime(bool? v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
