/*
 * Carries one tag for a given content type and language: a name/value pair plus a detail
 * name/value pair, serialized with Newtonsoft.Json.
 */
namespace garriTra.Models.Content
{
    using Newtonsoft.Json;

    public class TagModel
    {
        public TagModel(ContentType contentType, string language, string tagName, string tagValue, string detailName, string detailValue)
        {
            Language = language;
            DetailName = detailName;
            TagName = tagName;
            TagValue = tagValue;
            DetailValue = detailValue;
            ContentType = contentType;
        }

        /// <summary>
        /// Newtonsoft.Json skips this property, so the language never appears in a tag's serialized
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public string Language { get; set; }

        public string TagName { get; set; }

        public string TagValue { get; set; }

        public string DetailName { get; set; }

        public string DetailValue { get; set; }

        public ContentType ContentType { get; set; }
    }
}
