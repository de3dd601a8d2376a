/*
 * Gives fixed results for a string dictionary under the TypeConverter contract. No method reads
 * the dictionary, so its entries, its emptiness or a null make no difference. Each call returns an
 * empty string, zero for each numeric type, false, or DateTimeExtensions.Never.
 */
using System;
using System.Collections.Generic;

namespace Selmelio.Core.TypeConverters
{
	public class DictionaryStringString : TypeConverter<Dictionary<string, string>>
	{
		public override string ToString(Dictionary<string, string> v)
		{
			return string.Empty;
		}


		public override int ToInteger(Dictionary<string, string> s)
		{
			return 0;
		}

		public override double ToDouble(Dictionary<string, string> s)
		{
			return 0;
		}

		public override long ToLong(Dictionary<string, string> s)
		{
			return 0;
		}

		public override decimal ToDecimal(Dictionary<string, string> s)
		{
			return 0;
		}

		public override float ToFloat(Dictionary<string, string> s)
		{
			return 0;
		}

		public override bool ToBool(Dictionary<string, string> v)
		{
			return false;
		}

		public override DateTime ToDateTime(Dictionary<string, string> v)
		{
			return DateTimeExtensions.Never;
		}
	}
}
