/*
 * Matches an address against one regex: a dotted or quoted local part, then either a bracketed
 * four-number host or labels ending in a suffix of two or more letters.
 */
using System.Text.RegularExpressions;

namespace garriTra.Helpers.TextHelper
{
    public static class EmailValidationHelper
    {
        public static bool Validate(string email)
        {
            return Regex.IsMatch(email, "^(([^<>()\\[\\]\\\\.,;:\\s@\"]+(\\.[^<>()\\[\\]\\\\.,;:\\s@\"]+)*)|(\".+\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$");
        }
    }
}
