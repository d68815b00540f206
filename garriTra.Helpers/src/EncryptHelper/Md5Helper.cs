/*
 * Produces MD5 digests as 32-character lowercase hex strings for byte arrays, strings and files,
 * all through the byte-array method.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace garriTra.Helpers.EncryptHelper
{
    public static class Md5Helper
    {
        public static string Md5Bytes(byte[] bytes)
        {
            byte[] hash = MD5.Create().ComputeHash(bytes);
            var sb = new StringBuilder();
            foreach (var item in hash)
            {
                sb.Append(item.ToString("X2"));
            }
            // The hash is formatted as uppercase hex with X2 and then lowercased.
            return sb.ToString().ToLower();
        }

        public static string Md5String(string input)
        {
            // The bytes come from Encoding.Default, so the same string can hash differently where
            // that encoding differs.
            return Md5Bytes(Encoding.Default.GetBytes(input));
        }

        public static string Md5File(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // A missing file gives an empty string rather than an exception.
                return string.Empty;
            }

            return Md5Bytes(File.ReadAllBytes(filePath));
        }
    }
}
