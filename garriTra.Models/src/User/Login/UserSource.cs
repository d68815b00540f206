/*
 * A single-member enum: Client, written as "client", is also the default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserSource
    {
        [EnumMember(Value = "client")]
        Client
    }
}
