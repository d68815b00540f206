/*
 * Immutable search request for ideas: paging values Start and Size plus keyword, group and tag
 * filters, filled by Json.NET through its marked constructor.
 */
using Newtonsoft.Json;

#region


#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class IdeaSearchModel : IIdeaSearch
    {
        [JsonConstructor]
        public IdeaSearchModel(int start, int size, string keywords, string group, string tag)
        {
            Start = start;
            Size = size;
            Keywords = keywords;
            Group = group;
            Tag = tag;
        }

        public int Start { get; }
        public int Size { get; }
        public string Keywords { get; }
        public string Group { get; }
        public string Tag { get; }
    }
}
