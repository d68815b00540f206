/*
 * Validates and expands page-range text such as "1,3-5,12". IsPageRange only checks the text
 * against the pattern. ParsePageNumbers checks it again and then lazily yields the pages: all
 * ranges first, then all single numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PageRanges
{
    internal static class PageRangeParser
    {
        /// <summary>
        /// A comma-separated list of page numbers and ranges, each number with at least one
        /// non-zero digit. For example, "1,3-5,12" matches but "000", "1,,3" and "2-" do not.
        /// </summary>
        private static readonly string PageRangePattern = "^[0-9]*[1-9][0-9]*(-[0-9]*[1-9][0-9]*)?(,[0-9]*[1-9][0-9]*(-[0-9]*[1-9][0-9]*)?)*$";//匹配是否有正确的页面范围

        public static bool IsPageRange(string input)
        {
            string value = input?.Trim() ?? string.Empty;
            // Empty or null text counts as a valid range.
            if (string.IsNullOrWhiteSpace(value))
            {
                return true;
            }
            return Regex.IsMatch(value, PageRangePattern);
        }

        public static IEnumerable<int> ParsePageNumbers(string value)
        {
            value = value?.Trim() ?? string.Empty;//先去掉左右空格

            if (string.IsNullOrWhiteSpace(value) || !Regex.IsMatch(value, PageRangePattern))
            {
                yield break;//提前退出
            }

            // Ranges come out before single numbers, and repeats are kept, so "5,1-3" gives
            // 1,2,3,5 and "2,1-3" gives 1,2,3,2.
            foreach (Match match in Regex.Matches(value, "(?<=^|,)\\d+-\\d+(?=,|$)"))
            {
                // short.Parse throws OverflowException for any bound above 32767, and it does so
                // during enumeration.
                short[] bounds = (from rngString in match.Value.Split('-')
                                  select short.Parse(rngString)).ToArray();

                // Using Min and Max lets a reversed range work, so "5-3" gives 3,4,5.
                int span = bounds.Max() - bounds.Min();
                int start = bounds.Min();

                for (int i = start; i < start + span + 1; i++)
                {
                    yield return i;
                }
            }
            foreach (string item in from rng in value.Split(',') where !string.IsNullOrEmpty(rng) && !rng.Contains("-") select rng)
            {
                yield return int.Parse(item);
            }
        }
    }
}
