/*
 * Immutable request body carrying a single content Id, exposed through the IContentId interface.
 */
using garriTra.Models.Session.Content;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ContentIdModel : IContentId
    {
        public ContentIdModel(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
