/*
 * Removes one trailing occurrence of a suffix; for example, "report.txt.bak" with ".bak" gives
 * "report.txt". Otherwise it returns the source unchanged.
 */
using System;

namespace garriTra.Helpers.TextHelper
{
    public static class TrimHelper
    {
        public static string TrimEndString(this string source, string value)
        {
            if (source.EndsWith(value))
            {
                return source.Remove(source.LastIndexOf(value, StringComparison.Ordinal));
            }

            return source;
        }
    }
}
