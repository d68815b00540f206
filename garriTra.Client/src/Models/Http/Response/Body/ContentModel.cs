namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Client.Models.Http.Response.Body;
    using garriTra.Models.Session;
    using garriTra.Models.Session.Content;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class ContentModel : IContent
    {
        /// <summary>
        /// Binding is by name, so the order of parameters and of the assignments below does not
        /// matter; the JSON field "type" fills the ContentKind parameter.
        /// </summary>
        [JsonConstructor]
        public ContentModel(string id,
            ContentKind type,
            string uniqueId,
            ContentGroupModel group,
            string title,
            string description,
            string keywords,
            ContentAuthorModel author,
            string link,
            string thumbnail,
            ContentCopyrightModel copyright,
            Dictionary<string, string> tags,
            ObservableCollection<string> gallery,
            Dictionary<string, string> files,
            bool isFavorite,
            bool downloadable,
            bool deletable,
            bool hasRelatedResources,
            string source,
            string shareLink)
        {
            Id = id;
            Type = type;
            UniqueId = uniqueId;
            Group = group;
            Title = title;
            Description = description;
            // Keywords here is a single string, unlike the collection that ContentKeywords holds.
            Keywords = keywords;
            Author = author;
            Link = link;
            Thumbnail = thumbnail;
            ShareLink = shareLink;
            Copyright = copyright;
            Tags = tags;
            Gallery = gallery;
            Files = files;
            // A flag missing from the JSON arrives as false, the default for an absent bool
            // constructor argument.
            IsFavorite = isFavorite;
            Downloadable = downloadable;
            Deletable = deletable;
            HasRelatedResources = hasRelatedResources;
            Source = source;
        }

        public string Id { get; }
        public bool HasRelatedResources { get; }
        public string Source { get; }
        public ContentKind Type { get; }
        public string UniqueId { get; }
        public IContentGroup Group { get; }
        public string Title { get; }
        public string Description { get; }
        public string Keywords { get; }
        public IContentAuthor Author { get; }
        public string Link { get; }
        public string Thumbnail { get; }
        public string ShareLink { get; }
        public IContentCopyright Copyright { get; }
        /// <summary>
        /// Tags and Files keep the passed Dictionary instances behind IDictionary, so callers can
        /// still add or remove entries; get-only properties only prevent replacing them.
        /// </summary>
        public IDictionary<string, string> Tags { get; }
        /// <summary>
        /// Gallery exposes the passed ObservableCollection as a plain sequence.
        /// </summary>
        public IEnumerable<string> Gallery { get; }
        public IDictionary<string, string> Files { get; }
        public bool IsFavorite { get; }
        public bool Downloadable { get; }
        public bool Deletable { get; }
    }
}
