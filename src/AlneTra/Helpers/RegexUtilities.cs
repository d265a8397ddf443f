using System;
using System.Text.RegularExpressions;

namespace AlneTra.Helpers
{
    /// <summary>
    /// Checks used by the sign-up form's validation.
    /// </summary>
    public static class RegexUtilities
    {
        private static readonly Regex EmailRegex = new Regex(
            @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
            TimeSpan.FromMilliseconds(250));

        /// <summary>
        /// True for one "name@domain.tld" address: one @, no blanks, and a domain with at least
        /// one dot that neither starts nor ends with a dot. Empty text is not valid.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                return EmailRegex.IsMatch(email.Trim());
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
