using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Store
{
    /// <summary>
    /// 有平板的状态
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProductOwnedStatus
    {
        #region 有平板的用户
        /// <summary>
        /// 有平板，没有购买
        /// </summary>
        [EnumMember(Value = "none")]
        None,
        /// <summary>
        /// 有平板，平板过期，PC没购买/过期
        /// </summary>
        [EnumMember(Value = "expired")]
        Expired,
        /// <summary>
        /// 购买
        /// </summary>
        [EnumMember(Value = "valid")]
        Valid,
        /// <summary>
        /// 企业版
        /// </summary>
        [EnumMember(Value = "enterprise")]
        Enterprise,
        /// <summary>
        /// 试用
        /// </summary>
        [EnumMember(Value = "trial")]
        Trial
        #endregion
    }
}
