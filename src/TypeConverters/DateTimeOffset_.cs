/*
 * Converts a DateTimeOffset for the TypeConverter<DateTimeOffset> contract. The long, double,
 * decimal and float forms return Ticks, the count of 100-nanosecond intervals in the clock time
 * without the offset. ToInteger returns 0 and ToBool returns false.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class DateTimeOffset_ : TypeConverter<DateTimeOffset>
    {
        public override string ToString(DateTimeOffset v)
        {
            return v.ToString();
        }


        public override int ToInteger(DateTimeOffset s)
        {
            return 0;
        }

        public override double ToDouble(DateTimeOffset s)
        {
            return s.Ticks;
        }

        public override long ToLong(DateTimeOffset s)
        {
            return s.Ticks;
        }

        public override decimal ToDecimal(DateTimeOffset s)
        {
            return s.Ticks;
        }

        public override float ToFloat(DateTimeOffset s)
        {
            return s.Ticks;
        }

        public override bool ToBool(DateTimeOffset v)
        {
            return false;
        }

        public override DateTime ToDateTime(DateTimeOffset v)
        {
            // DateTime drops the offset and has Kind Unspecified, so the clock reading is kept but
            // the zone is lost.
            return v.DateTime;
        }

        public override DateTimeOffset ToDateTimeOffset(DateTimeOffset v)
        {
            return v;
        }
    }
}
