/*
 * Validates a phone number that may carry a dash-separated prefix. With no prefix or the prefix
 * "86", it needs eleven digits starting with 1 then 3-9, as in "86-13812345678". Any other prefix
 * switches to a looser digit pattern applied to the part after the first dash.
 */
using System.Text.RegularExpressions;

namespace garriTra.Helpers.TextHelper
{
    public static class PhoneValidationHelper
    {
        public static bool Validate(string phoneNumber)
        {
            string number;
            string pattern = @"^1[3-9]\d{9}$";

            if (phoneNumber.Contains("-"))
            {
                string[] parts = phoneNumber.Split('-');

                if (parts[0] != "86")
                {
                    pattern = @"\d{1,14}$";
                }

                number = parts[1];
            }
            else
            {
                number = phoneNumber;
            }

            return Regex.IsMatch(number, pattern);
        }
    }
}
