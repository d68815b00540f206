/*
 * Encrypts and decrypts with AES in CBC mode, using the platform's default padding. Each
 * encryption draws a fresh IV and puts it in front of the ciphertext, and decryption splits it
 * back off. The string overloads encode text and key as UTF-8 and carry the result as Base64. The
 * key bytes must be a valid AES length, 16, 24 or 32, or setting Key throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace garriTra.Helpers.EncryptHelper
{
    public static class AesHelper
    {
        public static string Encrypt(string source, string key)
        {
            // For example, "hello" gives 5 bytes, which pad to one 16-byte block; with the 16-byte
            // IV that is 32 bytes, or 44 Base64 characters.
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(source), Encoding.UTF8.GetBytes(key)));
        }

        public static byte[] Encrypt(byte[] source, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                var iv = aes.IV;
                aes.Mode = CipherMode.CBC;

                using (var cipherTextStream = new MemoryStream())
                {
                    using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    {
                        using (var cryptoCipherTextStream = new CryptoStream(cipherTextStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoCipherTextStream.Write(source, 0, source.Length);
                            cryptoCipherTextStream.FlushFinalBlock();
                        }

                        var encryptedContent = cipherTextStream.ToArray();

                        // The output layout is the IV followed by the ciphertext, which Decrypt
                        // depends on.
                        var encryptedBytes = iv.Concat(encryptedContent).ToArray();
                        return encryptedBytes;
                    }
                }
            }
        }

        public static string Decrypt(string data, string key)
        {
            var decrypt = Decrypt(Convert.FromBase64String(data), Encoding.UTF8.GetBytes(key));
            return Encoding.UTF8.GetString(decrypt);
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // BlockSize is 128 bits, so the IV is taken from the first 16 bytes; input shorter
                // than 16 bytes makes the cipherText array length negative and throws.
                var iv = new byte[aes.BlockSize / 8];
                var cipherText = new byte[data.Length - iv.Length];

                Array.Copy(data, iv, iv.Length);
                Array.Copy(data, iv.Length, cipherText, 0, cipherText.Length);

                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                using (var plainTextStream = new MemoryStream())
                using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                using (var decryptStream = new CryptoStream(plainTextStream, decryptor, CryptoStreamMode.Write))
                {
                    decryptStream.Write(cipherText, 0, cipherText.Length);
                    // With a wrong key or corrupted data, padding removal here usually throws a
                    // CryptographicException.
                    decryptStream.FlushFinalBlock();
                    return plainTextStream.ToArray();
                }
            }
        }
    }
}
