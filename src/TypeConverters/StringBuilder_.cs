/*
 * Parses the text in a StringBuilder into other types for the TypeConverter<StringBuilder>
 * contract. Each numeric method first checks StringExtensions.IsEmpty and then calls TryParse with
 * the current culture, returning 0 when the text does not parse. ToBool accepts a small set of
 * literals. ToDateTime tries several parses in turn before falling back to
 * DateTimeExtensions.Never.
 */
using System;
using System.Text;

namespace Selmelio.Core.TypeConverters
{
    public class StringBuilder_ : TypeConverter<StringBuilder>
    {
        public override string ToString(StringBuilder v)
        {
            // A null builder yields an empty string rather than null.
            return v != null ? v.ToString() : string.Empty;
        }

        public override int ToInteger(StringBuilder s)
        {
            // Text too large for the type, such as "3000000000" here, fails TryParse and gives 0.
            return StringExtensions.IsEmpty(s) ? 0 : int.TryParse(s.ToString(), out int i) ? i : 0;
        }

        public override double ToDouble(StringBuilder s)
        {
            return StringExtensions.IsEmpty(s) ? 0 : double.TryParse(s.ToString(), out double i) ? i : 0;
        }

        public override long ToLong(StringBuilder s)
        {
            return StringExtensions.IsEmpty(s) ? 0 : long.TryParse(s.ToString(), out long i) ? i : 0;
        }

        public override decimal ToDecimal(StringBuilder s)
        {
            return StringExtensions.IsEmpty(s) ? 0 : decimal.TryParse(s.ToString(), out decimal i) ? i : 0;
        }

        public override float ToFloat(StringBuilder s)
        {
            return StringExtensions.IsEmpty(s) ? 0 : float.TryParse(s.ToString(), out float i) ? i : 0;
        }

        public override bool ToBool(StringBuilder val)
        {
            if(StringExtensions.IsEmpty(val))
                return false;

            var @string = val.ToString();
            switch (@string)
            {
                case "1":
                    return true;
                case "0":
                    return false;
                // These checks run only after the exact "1" and "0" cases. Any other text, such as
                // "yes" or "2", falls through to false.
                case string s when s.IsSameAs("true"):
                    return true;
                case string s when s.IsSameAs("false"):
                    return false;
                default:
                    return false;
            }

        }

        public override DateTime ToDateTime(StringBuilder val)
        {
            if (StringExtensions.IsEmpty(val))
                return DateTimeExtensions.Never;

            var @string = val.ToString();
            try
            {
                return DateTime.Parse(@string);
            }
            catch
            {
                // ignored
            }

            // This is reached only after plain parsing failed. Text with a T and a trailing Z goes
            // to FromUniversalDate with no further fallback.
            if (@string.Contains("T") && @string.EndsWith("Z"))
                return DateTimeExtensions.FromUniversalDate(@string);
            // Without the Z, each T is replaced with a space and parsing is tried once more. If
            // that also fails, the method ends at Never.
            if (@string.Contains("T"))
            {
                @string = @string.DoReplace("T", " ");
                try
                {
                    return DateTime.Parse(@string);
                }
                catch
                {
                    // ignored
                }
            }

            return DateTimeExtensions.Never;
        }


    }
}
