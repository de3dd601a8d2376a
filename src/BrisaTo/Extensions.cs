/*
 * Tests whether an email address ends with "@" followed by Domain, ignoring letter case.
 */
namespace Selmelio.Core.BrisaTo
{
    public static class Extensions
    {
        public const string Domain = "brisato.com";

        public static bool IsBrisaToEmail(this string email)
        {
            return email.ToLowerInvariant().EndsWith("@" + Domain);
        }
    }
}
