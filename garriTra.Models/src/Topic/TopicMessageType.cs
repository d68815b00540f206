/*
 * Topic message kinds with fixed numbers 0 to 4, serialized as strings. Error403 and Error404
 * travel as "403" and "404", not as their numbers 3 and 4.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Topic
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TopicMessageType
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "noop")]
        Noop = 1,
        [EnumMember(Value = "data")]
        Data = 2,
        [EnumMember(Value = "403")]
        Error403 = 3,
        [EnumMember(Value = "404")]
        Error404 = 4,
    }
}
