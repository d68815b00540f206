/*
 * Builds the next numbered name from an existing one, and lowercases a string's first character.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace garriTra.Helpers.TextHelper
{
    public static class StringHelper
    {
        /// <summary>
        /// Example: "Shape_3" matches with group 1 = "3", so baseName becomes "Shape" and the
        /// result is "Shape_4". "Shape" does not match, the group is empty, and the result is
        /// "Shape_1". Digits too large for int fail TryParse, so "A_99999999999" gives
        /// "A_99999999999_1".
        /// </summary>
        public static string GenerateSubscriptIndexName(string name)
        {
            Regex regex = new Regex(@".*_(\d+)$");
            GroupCollection groups = regex.Match(name).Groups;

            int count = groups.Count;
            string indexText = string.Empty;

            if (count > 0)
            {
                indexText = groups[count - 1].ToString();
            }

            int index = 0;
            string baseName = name;

            if (indexText.Length > 0 && int.TryParse(indexText, out index))
            {
                int position = name.LastIndexOf(indexText, StringComparison.Ordinal);
                baseName = name.Remove(position);

                if (baseName.Contains('_'))
                {
                    int underscore = baseName.LastIndexOf('_');
                    baseName = baseName.Remove(underscore);
                }
            }

            return $"{baseName}_{index + 1}";
        }

        public static string ToCamelCase(this string input)
        {
            if (string.IsNullOrEmpty(input) || input.Length <= 1)
            {
                return input;
            }

            // Only the first character changes, so "HelloWorld" becomes "helloWorld" and "ABC"
            // becomes "aBC".
            return char.ToLowerInvariant(input[0]) + input.Substring(1);
        }
    }
}
