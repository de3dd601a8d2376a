/*
 * Maps a database null (DBNull) to neutral defaults under the TypeConverter contract. These are an
 * empty string, zero for each numeric type, false, and DateTimeExtensions.Never for dates, so a
 * null column reads as empty.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Null : TypeConverter<DBNull>
    {
        public override string ToString(DBNull v)
        {
            return string.Empty;
        }


        public override int ToInteger(DBNull s)
        {
            return 0;
        }

        public override double ToDouble(DBNull s)
        {
            return 0;
        }

        public override long ToLong(DBNull s)
        {
            return 0;
        }

        public override decimal ToDecimal(DBNull s)
        {
            return 0;
        }

        public override float ToFloat(DBNull s)
        {
            return 0;
        }

        public override bool ToBool(DBNull v)
        {
            return false;
        }

        public override DateTime ToDateTime(DBNull v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
