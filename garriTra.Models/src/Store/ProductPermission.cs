using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace garriTra.Models.Store
{
    /// <summary>
    /// 产品权限信息
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProductPermission
    {
        /// <summary>
        /// With StringEnumConverter, JSON uses the lowercase EnumMember names ("none", "free",
        /// "pro") rather than numbers.
        /// </summary>
        [EnumMember(Value = "none")]
        None = 0,

        [EnumMember(Value = "free")]
        Free = 1,

        [EnumMember(Value = "pro")]
        Pro = 2
    }

    /// <summary>
    /// 收费类型
    /// </summary>
    public enum ProductPeriod
    {
        /// <summary>
        /// 月
        /// </summary>
        Month = 0,

        /// <summary>
        /// 年
        /// </summary>
        Year = 1,

        /// <summary>
        /// 永久
        /// </summary>
        Forever = 2,
    }
}
