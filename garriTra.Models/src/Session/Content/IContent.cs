using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// With StringEnumConverter, Newtonsoft.Json reads and writes each kind by its EnumMember value
    /// instead of its number, so SmartDiagram travels as "smartdiagram". Renaming a member keeps
    /// the JSON unchanged only while its EnumMember value stays the same.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ContentKind
    {
        [EnumMember(Value = "template")]
        Template,
        [EnumMember(Value = "theme")]
        Theme,
        [EnumMember(Value = "color")]
        Color,
        [EnumMember(Value = "diagram")]
        Diagram,
        [EnumMember(Value = "chart")] 
        Chart,
        [EnumMember(Value = "smartdiagram")]
        SmartDiagram,
        [EnumMember(Value = "icon")]
        Icon,
        [EnumMember(Value = "picture")]
        Picture,
        [EnumMember(Value = "vector")]
        Vector,
        [EnumMember(Value = "logo")]
        Logo,
        [EnumMember(Value = "website")]
        Website,
        [EnumMember(Value = "course")]
        Course,
        [EnumMember(Value = "showcase")] 
        Showcase,
    }

    public interface IContent
    {
        string Id { get; }
        bool HasRelatedResources { get; }
        string Source { get; }
        /// <summary>
        /// Uses the same ContentKind, so it serializes with the lowercase names above.
        /// </summary>
        ContentKind Type { get; }
        string UniqueId { get; }
        IContentGroup Group { get; }
        string Title { get; }
        string Description { get; }
        string Keywords { get; }
        IContentAuthor Author { get; }
        string Link { get; }
        string Thumbnail { get; }
        string ShareLink { get; }
        IContentCopyright Copyright { get; }
        IDictionary<string, string> Tags { get; }
        IEnumerable<string> Gallery { get; }
        IDictionary<string, string> Files { get; }
        bool IsFavorite { get; }
        bool Downloadable { get; }
        bool Deletable { get; }
    }
}
