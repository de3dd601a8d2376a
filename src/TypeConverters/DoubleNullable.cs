/*
 * Converts a nullable double. When no value is set, ToString returns null, each numeric form
 * returns 0 and ToBool returns false. A set value is cast the same way the double converter casts
 * it.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
	public class DoubleNullable : TypeConverter<double?>
	{
		public override string ToString(double? v)
		{
			return v == null ? null : v.GetValueOrDefault().ToString();
		}


		public override int ToInteger(double? s)
		{
			return s != null ? (int) s : 0;
		}

		public override double ToDouble(double? s)
		{
			return s != null ? (double) s : 0;
		}

		public override long ToLong(double? s)
		{
			return s != null ? (long) s : 0;
		}

		public override decimal ToDecimal(double? s)
		{
			return s != null ? (decimal) s : 0;
		}

		public override float ToFloat(double? s)
		{
			return s != null ? (float) s : 0;
		}

		public override bool ToBool(double? v)
		{
			return v != null && v == 1;
		}

		public override DateTime ToDateTime(double? v)
		{
			// A set value is read as a tick count. For example, 864000000000 gives one day after
			// DateTime.MinValue.
			return v != null ? new DateTime((long) v) : DateTimeExtensions.Never;
		}
	}
}
