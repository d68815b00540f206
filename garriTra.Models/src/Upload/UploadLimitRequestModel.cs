/*
 * Wraps the content type that an upload limit is requested for, set once at construction.
 */
using garriTra.Models.Content;

namespace garriTra.Models.Upload
{
    public class UploadLimitRequestModel
    {
        public UploadLimitRequestModel(ContentType type)
        {
            this.Type = type;
        }

        public ContentType Type { get; private set; }
    }
}
