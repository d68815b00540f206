/*
 * Immutable content holding a thumbnail and a description, built by Json.NET through the marked
 * constructor and exposed as the Empty part of an ideas result.
 */
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using Newtonsoft.Json;

#region


#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class EmptyContentModel : IEmptyContent
    {
        [JsonConstructor]
        public EmptyContentModel(string thumbnail, string description)
        {
            Thumbnail = thumbnail;
            Description = description;
        }

        public string Thumbnail { get; }
        public string Description { get; }
        public IAdvertisement Feedback { get; }
    }
}
