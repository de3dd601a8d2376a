/*
 * Converts booleans to 1 or 0 as integers or strings; a null bool? counts as false, giving 0 or
 * "0", and Quote returns the digit text without quotes.
 */
namespace Selmelio.Core
{
    public static class BooleanExtensions
    {
        public static int ToInteger(this bool value)
        {
            return value ? 1 : 0;
        }

        public static int ToInteger(this bool? value)
        {
            return (value == null) ? 0 : value == true ? 1 : 0;
        }
        public static string ToIntegerString(this bool? value)
        {
            return value == null ? "0" : value == true ? "1" : "0";
        }

        public static string Quote(this bool value)
        {
            return value ? "1" : "0";
        }

    }
}
