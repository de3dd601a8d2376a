/*
 * Gives fixed results for byte arrays under the TypeConverter<byte[]> contract. No method reads
 * the array, so its contents, its length or a null make no difference. Each call returns an empty
 * string, zero for each numeric type, false, or DateTimeExtensions.Never.
 */
using System;

namespace Selmelio.Core.TypeConverters
{
    public class Byte : TypeConverter<byte[]>
    {
        public override string ToString(byte[] v)
        {
            return string.Empty;
        }


        public override int ToInteger(byte[] s)
        {
            return 0;
        }

        public override double ToDouble(byte[] s)
        {
            return 0;
        }

        public override long ToLong(byte[] s)
        {
            return 0;
        }

        public override decimal ToDecimal(byte[] s)
        {
            return 0;
        }

        public override float ToFloat(byte[] s)
        {
            return 0;
        }

        public override bool ToBool(byte[] v)
        {
            return false;
        }

        public override DateTime ToDateTime(byte[] v)
        {
            return DateTimeExtensions.Never;
        }
    }
}
