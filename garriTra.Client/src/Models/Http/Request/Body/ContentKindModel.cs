/*
 * Immutable request body holding one ContentKind value in Type, set once by the constructor.
 */
using garriTra.Models.Session.Content;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ContentKindModel
    {
        public ContentKindModel(ContentKind type)
        {
            Type = type;
        }

        public ContentKind Type { get; }
    }
}
