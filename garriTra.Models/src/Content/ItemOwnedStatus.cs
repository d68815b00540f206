using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Content
{
    /// <summary>
    /// 用户购买的状态
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ItemOwnedStatus
    {
        #region 没有平板的用户
        /// <summary>
        /// 没有购买
        /// </summary>
        [EnumMember(Value = "none")]
        None,
        /// <summary>
        /// 已过期
        /// </summary>
        [EnumMember(Value = "expire")]
        Expired,
        /// <summary>
        /// 有效
        /// </summary>
        [EnumMember(Value = "valid")]
        Valid
        #endregion
    }
}
