/*
 * Topic kinds serialized as strings. Unknown has an EnumMember with no Value, so Newtonsoft writes
 * its name, "Unknown", capitalized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Topic
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TopicType
    {
        [EnumMember]
        Unknown,
        [EnumMember(Value = "event")]
        Event,
        [EnumMember(Value = "bulletin")]
        Bulletin
    }
}
