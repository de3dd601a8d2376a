/*
 * Converts a DateTime for the TypeConverter<DateTime> contract. The string uses the current
 * culture's default format and the date passes through unchanged. Every numeric conversion returns
 * 0 and ToBool returns false.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
	public class DateTime_ : TypeConverter<DateTime>
	{
		public override string ToString(DateTime v)
		{
			return v.ToString();
		}


		public override int ToInteger(DateTime s)
		{
			return 0;
		}

		public override double ToDouble(DateTime s)
		{
			return 0;
		}

		public override long ToLong(DateTime s)
		{
			return 0;
		}

		public override decimal ToDecimal(DateTime s)
		{
			return 0;
		}

		public override float ToFloat(DateTime s)
		{
			return 0;
		}

		public override bool ToBool(DateTime v)
		{
			return false;
		}

		public override DateTime ToDateTime(DateTime v)
		{
			return v;
		}
	}
}
