/*
 * An immutable content id that Json.NET fills through the annotated constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Content
{
    public class ContentIdModel
    {
        private readonly int _contentId;

        [JsonConstructor]
        public ContentIdModel(int contentId)
        {
            _contentId = contentId;
        }

        public int ContentId
        {
            get { return _contentId; }
        }
    }
}
