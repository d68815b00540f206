/*
 * Content kinds are serialized as the lowercase EnumMember strings through StringEnumConverter.
 * Icon is the zero default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Content
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ContentType
    {
        [EnumMember(Value = "icon")]
        Icon,
        /// <summary>
        /// SmartDiagram is written as "smartdiagram", one lowercase word.
        /// </summary>
        [EnumMember(Value = "smartdiagram")]
        SmartDiagram,
        [EnumMember(Value = "color")]
        Color,
        [EnumMember(Value = "diagram")]
        Diagram,
        [EnumMember(Value = "theme")]
        Theme,
        [EnumMember(Value = "website")]
        Website,
        [EnumMember(Value = "picture")]
        Picture,
        [EnumMember(Value = "logo")]
        Logo,
        [EnumMember(Value = "chart")]
        Chart,
        [EnumMember(Value = "vector")]
        Vector
    }
}
