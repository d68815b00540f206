using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace garriTra.Models.Helpers
{
    public static class Base64StringHelper
    {
        /// <summary>
        ///     Base64 编码(还有 URL srcipt Regex几种编码的区分 此方法为 Base64 编码 其他 空)
        /// </summary>
        /// <param name="plainText"> 明文字符 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encode(string plainText)
        {
            // Null input throws here, since no check guards it.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        ///     将文件内容进行 Base64 编码
        /// </summary>
        /// <param name="filePath"> 文件路径 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodeFile(string filePath)
        {
            // Reads the whole file into memory before encoding, so size is bounded by available
            // memory.
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(filePath));
        }

        /// <summary>
        ///     Base64 解码
        /// </summary>
        /// <param name="encodedString"> 密文字符 </param>
        /// <returns> 失败返回字符串Empty 成功直接返回参数编码前相对 </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decode(string encodedString)
        {
            // Any decode failure is logged and turned into an empty string, so callers cannot tell
            // bad input from empty input.
            try
            {
                var bytes = Convert.FromBase64String(encodedString);
                return Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                Logger.Log.Error(e, $"解码失败：解码对象为 {encodedString}", false);
                return string.Empty;
            }
        }
    }
}
