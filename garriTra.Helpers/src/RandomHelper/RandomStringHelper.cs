/*
 * Forwards to StringHelper.RandomString and adds a default length of 10 characters.
 */
using garriTra.Helpers.TextHelper;

namespace garriTra.Helpers.RandomHelper
{
    /// <summary>
    ///     随机字符串（字母和数字），由 StringHelper.RandomString 生成.
    /// </summary>
    public static class RandomStringHelper
    {
        public static string RandomString(int length = 10)
        {
            return StringHelper.RandomString(length);
        }
    }
}
