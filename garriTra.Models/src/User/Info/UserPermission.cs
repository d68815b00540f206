/*
 * Permission states serialized as lowercase strings. None is the zero default, so an unset value
 * writes "none".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Info
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserPermission
    {
        [EnumMember(Value = "none")]
        None,
        [EnumMember(Value = "trial")]
        Trial,
        [EnumMember(Value = "valid")]
        Valid,
        [EnumMember(Value = "expired")]
        Expired
    }
}
