/*
 * Content groups are serialized as lowercase strings, because StringEnumConverter writes each
 * EnumMember value instead of the number. default(ContentGroup) is None, the zero member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Content
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ContentGroup
    {
        [EnumMember(Value = "none")]
        None,
        [EnumMember(Value = "free")]
        Free,
        [EnumMember(Value = "enterprise")]
        Enterprise,
        [EnumMember(Value = "private")]
        Private,
        [EnumMember(Value = "premium")]
        Premium,
        [EnumMember(Value = "business")]
        Business,
        [EnumMember(Value = "resource")]
        Resource,
        [EnumMember(Value = "icons")]
        Icons,
        /// <summary>
        /// IconSets is written as "iconsets", all lowercase and with no separator.
        /// </summary>
        [EnumMember(Value = "iconsets")]
        IconSets
    }
}
