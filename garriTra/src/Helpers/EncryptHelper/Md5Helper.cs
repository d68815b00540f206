/*
 * Computes MD5 digests as 32-character lowercase hexadecimal strings from bytes, from UTF-8 text
 * or from a file's whole contents.
 */
using System.Security.Cryptography;
using System.Text;

namespace garriTra.Helpers.EncryptHelper
{
    public static class Md5Helper
    {
        public static string FromBytes(byte[] bytes)
        {
            using var md5 = MD5.Create();
            var data = md5.ComputeHash(bytes);
            var stringBuilder = new StringBuilder();
            foreach (var c in data)
            {
                // "x2" writes each digest byte as two hex digits and keeps leading zeros.
                stringBuilder.Append(c.ToString("x2"));
            }

            return stringBuilder.ToString().ToLower();
        }

        public static string FromString(string input)
        {
            return FromBytes(Encoding.UTF8.GetBytes(input));
        }

        public static string FromFile(string filePath)
        {
            // A missing file gives an empty string rather than an exception.
            if (!System.IO.File.Exists(filePath))
            {
                return string.Empty;
            }

            return FromBytes(System.IO.File.ReadAllBytes(filePath));
        }
    }
}
