namespace garriTra.Helpers.TextHelper
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	/// <summary>
    ///     Extension methods for <see cref="string"/>.
    /// </summary>
    public static partial class StringHelper
    {
        /// <summary>
        ///     Converts the string to camel case.
        /// </summary>
        /// <param name="input">
        ///     The input string.
        /// </param>
        /// <returns>
        ///     The <see cref="string" /> in camel case.
        /// </returns>
        public static string ToCamelCase(this string input)
        {
            // Null, empty and single-character strings come back unchanged, so a lone upper-case
            // letter is not lowered.
            if (string.IsNullOrEmpty(input) || input.Length <= 1)
            {
                return input;
            }

            // Only the first character changes; "HelloWorld" becomes "helloWorld".
            var c = char.ToLower(input.Substring(0, 1)[0]);
            return string.Concat(c.ToString(), input.Substring(1));
        }

        public static string ToPascalCase(this string input)
        {
            if (string.IsNullOrEmpty(input) || input.Length <= 1)
            {
                return input;
            }

            var c = char.ToUpper(input.Substring(0, 1)[0]);
            return string.Concat(c.ToString(), input.Substring(1));
        }

        /// <summary>
        /// Removes a single trailing occurrence only, so "a.txt.txt" with ".txt" gives "a.txt";
        /// input without that ending is returned as is.
        /// </summary>
        public static string TrimEnd(this string input, string end)
        {
            if (input.EndsWith(end))
            {
                input = input.Substring(0, input.LastIndexOf(end, 
                    StringComparison.Ordinal));
            }

            return input;
        }

        /// <summary>符&\n加上一个无意义字符，防止被Replace\n为\r\n</summary>
        public static string WithZeroWidthSpaceNoBreak(this string input)
        {
            // The marker goes between text elements, never at the start or end, so surrogate pairs
            // and combining marks stay whole; "ab" becomes "a", marker, "b".
            return string.Join(ZeroWidthSpaceNoBreakKeyWord, input.GetTextElements());
        }

        private static IEnumerable<string> GetTextElements(this string input)
        {
            var tee = StringInfo.GetTextElementEnumerator(input);
            while (tee.MoveNext())
            {
                yield return tee.GetTextElement();
            }
	    }
		
		/// <summary>
		/// U+FEFF, the zero width no-break space.
		/// </summary>
		private const string ZeroWidthSpaceNoBreakKeyWord = "\uFEFF";

		/// <summary>
		/// Letters and digits that random strings are drawn from.
		/// </summary>
		private const string RandomStringChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		/// <summary>
		/// Each character is picked independently from RandomStringChars; length 0 gives an empty
		/// string and a negative length throws from Enumerable.Repeat.
		/// </summary>
		public static string RandomString(int length = 10)
		{
			var random = new Random();
			return new string(Enumerable.Repeat(RandomStringChars, length).Select((string s) => s[random.Next(s.Length)]).ToArray());
		}

	}
}
