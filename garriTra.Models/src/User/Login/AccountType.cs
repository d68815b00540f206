/*
 * Account kinds serialized as lowercase strings, also passed to ITracker.TrackSocial as the social
 * network. Unknown is the zero default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AccountType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        /// <summary>
        /// AppKey travels as "appkey". Renaming a member keeps the JSON, but editing an EnumMember
        /// value changes the wire string.
        /// </summary>
        [EnumMember(Value = "appkey")]
        AppKey,
        [EnumMember(Value = "phone")]
        Phone,
        [EnumMember(Value = "email")]
        Email,
        [EnumMember(Value = "qq")]
        Qq,
        [EnumMember(Value = "wechat")]
        WeChat,
        [EnumMember(Value = "weibo")]
        Weibo,
        [EnumMember(Value = "facebook")]
        Facebook,
        [EnumMember(Value = "twitter")]
        Twitter,
        /// <summary>
        /// GooglePlus is written as "googleplus", one word.
        /// </summary>
        [EnumMember(Value = "googleplus")]
        GooglePlus,
        [EnumMember(Value = "qzone")]
        Qzone,
        [EnumMember(Value = "douban")]
        Douban,
        [EnumMember(Value = "huaban")]
        Huaban,
        [EnumMember(Value = "tieba")]
        Tieba,
        [EnumMember(Value = "tumblr")]
        Tumblr,
        [EnumMember(Value = "pinterest")]
        Pinterest
    }
}
