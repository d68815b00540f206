/*
 * Account kinds, serialized as "personal" and "enterprise"; Personal is the zero default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserType
    {
        [EnumMember(Value = "personal")]
        Personal,
        [EnumMember(Value = "enterprise")]
        Enterprise
    }
}
