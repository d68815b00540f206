/*
 * Encrypts with AES-CBC using a fresh random IV on each call and puts that IV in front of the
 * ciphertext; Decrypt splits it back off before decrypting. The string overloads treat text and
 * key as UTF-8 and carry the encrypted result as Base64.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using static System.Convert;

namespace garriTra.Helpers.EncryptHelper
{
    public static class AesHelper
    {
        public static string Encrypt(string source, string key)
        {
            // The key's UTF-8 bytes must have an AES key length of 16, 24 or 32 bytes, or setting
            // aes.Key throws.
            return ToBase64String(Encrypt(Encoding.UTF8.GetBytes(source), Encoding.UTF8.GetBytes(key)));
        }

        public static byte[] Encrypt(byte[] source, byte[] key)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            aes.GenerateIV();
            var iv = aes.IV;
            aes.Mode = CipherMode.CBC;
            
            using var cipherStream = new MemoryStream();
            using var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            using var cryptoStream = new CryptoStream(cipherStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(source, 0, source.Length);
            cryptoStream.FlushFinalBlock();
            var cipherBytes = cipherStream.ToArray();
            // The output is 16 IV bytes followed by the padded ciphertext, so 5 plaintext bytes
            // give 32 bytes in all.
            return iv.Concat(cipherBytes).ToArray();
        }

        public static string Decrypt(string data, string key)
        {
            var dataBytes = Decrypt(FromBase64String(data), Encoding.UTF8.GetBytes(key));
            return Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            // BlockSize is 128 bits, so the first 16 bytes of data become the IV. Data shorter
            // than that makes the cipherText length negative, and the allocation throws.
            var iv = new byte[aes.BlockSize / 8];
            var cipherText = new byte[data.Length - iv.Length];

            Array.Copy(data, iv, iv.Length);
            Buffer.BlockCopy(data, iv.Length, cipherText, 0, cipherText.Length);
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;

            using var cipherStream = new MemoryStream();
            using var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            using var cryptoStream = new CryptoStream(cipherStream, decryptor, CryptoStreamMode.Write);
            cryptoStream.Write(cipherText, 0, cipherText.Length);
            cryptoStream.FlushFinalBlock();
            return cipherStream.ToArray();
        }
    }
}
