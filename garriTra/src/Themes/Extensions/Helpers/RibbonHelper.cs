/*
 * Splits a ribbon label into two lines for UI cultures matching the prefix checked below.
 */
using System;
using System.Globalization;

namespace garriTra.Themes.Extensions.Helpers
{
    public static class RibbonHelper
    {

        public static string ToCultureAutoWrappedString(this string input)
        {
            if (!CultureInfo.CurrentUICulture.Name.ToLowerInvariant().StartsWith("culture-name")) return input;
            if (string.IsNullOrEmpty(input) || input.ToCharArray().Length < 4) return input;
            // For example, "Export" (6 chars) becomes "Exp", newline, "ort".
            return input.Insert(input.ToCharArray().Length / 2, Environment.NewLine);
        }
    }
}
