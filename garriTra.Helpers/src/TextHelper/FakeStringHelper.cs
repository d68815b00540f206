/*
 * Produces look-alike text. GetRandomFakeString swaps each character for a randomly picked variant
 * from a fixed table, and InsertString splices one string into another at a random index. Both
 * draw on one shared Random instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Helpers.TextHelper
{
    public static class FakeStringHelper
    {
        private static readonly Dictionary<char, char[]> FakeCharacters = new Dictionary<char, char[]>
        {
            { 'i', new[] { 'i', 'í', 'î', 'ï', 'ì' } },
            { 's', new[] { 'S', 's', '$', 'ś', 'ṡ', 'ṩ', 'ṥ', 'ṣ', 'ŝ', 'ṧ', 'š', 'ş', 'ș' } },
            { 'l', new[] { '1', 'l', 'ľ', 'ļ', 'ḷ', 'ḻ', 'ḽ' } },
            { 'd', new[] { 'd', 'ḋ', 'ḍ', 'ḑ', 'ḓ', 'ď', 'ḏ' } },
            { 'e', new[] { 'e', 'è', 'é', 'ê', 'ë' } }
        };

        private static readonly Random RandomGenerator = new Random();

        public static string InsertString(string source, string insert)
        {
            // An empty or null source returns the insert itself.
            if (string.IsNullOrEmpty(source))
            {
                return insert;
            }

            int length = source.Length;
            int index = RandomGenerator.Next(length - 1);

            return source.Insert(index, insert);
        }

        public static string GetRandomFakeString(string source)
        {
            // The source is lowercased first, so every resulting character must be one of the
            // table keys i, s, l, d or e. Any other character makes the dictionary lookup throw
            // KeyNotFoundException.
            IEnumerable<char> fakeChars = source.ToLower().ToCharArray().Select(c =>
            {
                char[] candidates = FakeCharacters[c];
                int count = candidates.Length;
                int index = RandomGenerator.Next(count - 1);
                return candidates[index];
            });

            return string.Join(string.Empty, fakeChars);
        }
    }
}
