/*
 * Accepts a password of at least eight characters containing at least one ASCII letter and one
 * digit.
 */
using System.Text.RegularExpressions;

namespace garriTra.Helpers.TextHelper
{
    public static class PasswordValidationHelper
    {
        public static bool Validate(string password)
        {
            return Regex.IsMatch(password, @"^(?=.*[A-Za-z])(?=.*\d).{8,}$");
        }
    }
}
