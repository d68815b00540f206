/*
 * Result codes are serialized as lowercase EnumMember strings. default(ValidContentResult) is
 * Unknown, so an unset value reads as "unknown" and not as Ok.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Content
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ValidContentResult
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "ok")]
        Ok,
        [EnumMember(Value = "device")]
        Device,
        [EnumMember(Value = "user")]
        User,
        [EnumMember(Value = "trial")]
        Trial,
        [EnumMember(Value = "limitedpremium")]
        LimitedPremium,
        [EnumMember(Value = "premium")]
        Premium,
        [EnumMember(Value = "enterprise")]
        Enterprise,
        [EnumMember(Value = "overfrequency")]
        OverFrequency,
        /// <summary>
        /// UnLogined maps to "unlogined". Renaming a member leaves the JSON unchanged, but editing
        /// an EnumMember value changes the wire string and breaks the matching.
        /// </summary>
        [EnumMember(Value = "unlogined")]
        UnLogined,
        [EnumMember(Value = "freeuserlimitation")]
        FreeUserLimitation,
        [EnumMember(Value = "businessuserexpired")]
        BusinessUserExpired,
        [EnumMember(Value = "nodownloadcontent")]
        NoDownloadContent,
        [EnumMember(Value = "nodownloadfile")]
        NoDownloadFile
    }
}
