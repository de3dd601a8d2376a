/*
 * Thin wrappers over framework string calls that give the library short names for emptiness,
 * case-insensitive equality, replacing, containment and suffix removal. It also turns TitleCase
 * names into spaced labels by inserting spaces with a regular expression.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Selmelio.Core
{
    public static class StringExtensions
    {
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// A null builder and a zero-length builder both count as empty.
        /// </summary>
        public static bool IsEmpty(StringBuilder value)
        {
            return value == null || value.Length == 0;
        }

        public static bool IsSameAs(this string value, string other)
        {
            // Compares ordinally and ignores case, so two nulls count as equal and null never
            // equals any text.
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static string DoReplace(this string value, string oldValue, string newValue)
        {
            return value.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Drops one trailing suffix, e.g. "a.dll" gives "a".
        /// </summary>
        public static string StripTrailing(this string value, string suffix)
        {
            // Removes the suffix at most once, so "a.dll.dll" gives "a.dll".
            return value.EndsWith(suffix) ? value.Substring(0, value.Length - suffix.Length) : value;
        }

        public static bool Exists(this string value, string part)
        {
            return value.Contains(part);
        }

        /// <summary>
        /// "ActionType" gives "Action Type".
        /// </summary>
        public static string ToLabelFromTitleCase(this string value)
        {
            // Puts a space only where a lowercase letter or digit is followed by a capital.
            // "Version2Beta" gives "Version2 Beta", while a run of capitals such as "HTTPServer"
            // stays unsplit.
            return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }
    }
}
