/*
 * Produces MD5 digests as lowercase hex strings; the string and file variants turn their input
 * into bytes and pass through HashBytes.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace garriTra.Helpers.Md5Helper
{
    public static class HashHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string HashBytes(byte[] bytes)
        {
            byte[] hashBytes = MD5.Create().ComputeHash(bytes);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hashBytes)
            {
                // Each byte becomes two hex digits, so the 16-byte digest gives 32 characters.
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString().ToLower();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString(string input)
        {
            return HashBytes(Encoding.Default.GetBytes(input));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashFile(string filePath)
        {
            // A missing file yields an empty string, not an exception.
            if (!File.Exists(filePath)) return string.Empty;

            return HashBytes(File.ReadAllBytes(filePath));
        }
    }
}
