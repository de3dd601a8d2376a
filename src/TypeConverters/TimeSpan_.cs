/*
 * Converts a TimeSpan through its tick count, where one tick is 100 nanoseconds. The string, long
 * and decimal forms give Ticks directly, while int, double and float go through the
 * DoubleExtensions helpers. ToDateTime treats the span as an offset from DateTime.MinValue.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class TimeSpan_ : TypeConverter<TimeSpan>
    {
        public override string ToString(TimeSpan v)
        {
            return v.Ticks.ToString();
        }


        public override int ToInteger(TimeSpan s)
        {
            return DoubleExtensions.ToInteger(s.Ticks);
        }

        public override double ToDouble(TimeSpan s)
        {
            return DoubleExtensions.ToDouble(s.Ticks);
        }

        public override long ToLong(TimeSpan s)
        {
            return s.Ticks;
        }

        public override decimal ToDecimal(TimeSpan s)
        {
            return s.Ticks;
        }

        public override float ToFloat(TimeSpan s)
        {
            return (float)DoubleExtensions.ToDouble(s.Ticks);
        }

        public override bool ToBool(TimeSpan v)
        {
            return false;
        }

        public override DateTime ToDateTime(TimeSpan v)
        {
            // A negative span makes the DateTime constructor throw ArgumentOutOfRangeException.
            return new DateTime(v.Ticks);
        }
    }
}
