/*
 * Reads and writes user groups as JSON text through StringEnumConverter, using each member's
 * EnumMember Value rather than its name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Info
{
    /// <summary>
    /// Wire strings are lower case; None is the default 0.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserGroup
    {
        [EnumMember(Value = "none")]
        None,
        [EnumMember(Value = "normal")]
        Normal,
        [EnumMember(Value = "premium")]
        Premium,
        [EnumMember(Value = "enterprise")]
        Enterprise,
        /// <summary>
        /// Free has numeric value 4, so reordering members changes the numbers but not the JSON
        /// strings.
        /// </summary>
        [EnumMember(Value = "free")]
        Free,
        [EnumMember(Value = "anonymous")]
        Anonymous,
    }
}
