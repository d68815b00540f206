/*
 * Immutable no-more-content message carrying only a description, created by Json.NET through the
 * marked constructor.
 */
using garriTra.Models.Session.Content;
using Newtonsoft.Json;

#region


#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class NoMoreContentModel : INoMoreContent
    {
        [JsonConstructor]
        public NoMoreContentModel(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
