/*
 * Sort orders are serialized as the lowercase EnumMember strings. Popular is the zero default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Content
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ContentSort
    {
        [EnumMember(Value = "popular")]
        Popular,
        [EnumMember(Value = "recent")]
        Recent,
        [EnumMember(Value = "favorites")]
        Favorites,
        [EnumMember(Value = "latest")]
        Latest
    }
}
