using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Models.User
{
    /// <summary>
    /// Serialized by member name ("Temp", "Normal", "Unverify") because no EnumMember values are
    /// set.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserStatus
    {
        /// <summary>
        /// 临时用户
        /// </summary>
        Temp,
        /// <summary>
        /// 正常用户
        /// </summary>
        Normal,
        /// <summary>
        /// 糟糕
        /// </summary>
        Unverify,
    }
}
