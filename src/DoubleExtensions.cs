/*
 * ToInteger truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
 */
namespace Selmelio.Core
{
    public static class DoubleExtensions
    {
        public static int ToInteger(this double value)
        {
            return (int) value;
        }

        public static double ToDouble(this double value)
        {
            return value;
        }
    }
}
