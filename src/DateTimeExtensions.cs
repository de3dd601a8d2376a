using System;
using System.Globalization;

namespace Selmelio.Core
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The "no date" value.
        /// </summary>
        public static readonly DateTime Never = DateTime.MinValue;

        public static bool IsNever(this DateTime value)
        {
            return value == Never;
        }

        public static string ToDatabaseDateTime(this DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads an ISO text ending in Z as UTC; unreadable text gives Never.
        /// </summary>
        public static DateTime FromUniversalDate(string value)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date)
                ? date
                : Never;
        }
    }
}
