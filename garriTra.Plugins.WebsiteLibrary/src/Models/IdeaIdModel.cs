/*
 * Wraps an integer content id; the explicit interface member gives its decimal string, so 42 reads
 * as "42".
 */
using garriTra.Models.Session.Content;
using Newtonsoft.Json;

#region


#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class IdeaIdModel : IContentId
    {
        [JsonConstructor]
        public IdeaIdModel(int id)
        {
            Id = id;
        }

        public int Id { get; }

        string IContentId.Id => Id.ToString();
    }
}
