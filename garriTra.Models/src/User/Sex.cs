using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User
{
    /// <summary>
    /// 性别枚举
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Sex
    {
        /// <summary>
        /// 未知
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown,
        /// <summary>
        /// 男性
        /// </summary>
        [EnumMember(Value = "male")]
        Male,
        /// <summary>
        /// 女性
        /// </summary>
        [EnumMember(Value = "female")]
        Female
    }
}
