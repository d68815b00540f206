/*
 * Encodes a string as Base64 over its UTF-8 bytes and decodes it back. Decoding logs the failure
 * and returns null when the input is not valid Base64.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using garriTra.Logger;

namespace garriTra.Helpers.TextHelper
{
    public static class Base64StringHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodeToBase64String(string plainText)
        {
            // For example, "Hi" has UTF-8 bytes 0x48 0x69 and becomes "SGk=".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecodeFromBase64String(string base64EncodedString)
        {
            try
            {
                var base64EncodedBytes = Convert.FromBase64String(base64EncodedString);
                // The bytes are read as UTF-8, matching the encoder above.
                return Encoding.UTF8.GetString(base64EncodedBytes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed decode base64 string:\n{base64EncodedString}");
                return null;
            }
        }
    }
}
