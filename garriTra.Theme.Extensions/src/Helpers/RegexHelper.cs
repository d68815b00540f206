/*
 * Validates and expands slide number expressions such as "1-3,5", made of comma-separated numbers
 * and dash ranges. Check and GetSlideRangeFromExpression share the pattern set in the static
 * constructor; blank text counts as valid and expands to nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace garriTra.Theme.Extensions.Helpers
{
    static class RegexHelper
    {
        private static readonly string RegexString;

        /// <summary>
        ///     检测是否符合 构成 的正则 匹配
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool Check(string text)
        {
            var str = text?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(str))
            {
                return true;
            }

            return Regex.IsMatch(str, RegexString);
        }

        /// <summary>
        /// 获取表达式的范围
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static IEnumerable<int> GetSlideRangeFromExpression(string text)
        {
            var str = text?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(str)
                || !Regex.IsMatch(str, RegexString))
            {
                yield break;
            }

            // Ranges are yielded first and single numbers after them, so "5,1-2" gives 1,2,5.
            // Either end may be the larger: "4-2" gives 2,3,4.
            var rangeMatch = Regex.Matches(str, @"\d+\-\d+");
            foreach (Match match in rangeMatch)
            {
                // short.Parse throws an OverflowException for a bound above 32767.
                var list =
                    match.ToString().Split('-').Select(short.Parse).ToArray();
                var max = Convert.ToInt32(list.Max() - list.Min());
                var min = Convert.ToInt32(list.Min());
                foreach (var p in Enumerable.Range(min, max + 1))
                {
                    yield return p;
                }
            }

            // Pieces containing a dash were already expanded above; empty pieces are skipped.
            foreach (var rng in str.Split(',').Where(rng => rng.Length > 0)
                .Where(rng => !rng.Contains("-"))
                .Select(rng => Convert.ToInt32(rng)))
                yield return rng;
        }

        static RegexHelper()
        {
            RegexString = @"^((\d+,)|(\d+\-\d+,))*((\d+)|(\d+\-\d+))$";
        }
    }
}
