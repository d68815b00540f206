/*
 * Holds an upload permission and an integer limit as an immutable pair; Json.NET fills both
 * through the marked constructor because the setters are private.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Upload
{
    public class UploadLimitResponseModel
    {
        [JsonConstructor]
        public UploadLimitResponseModel(UploadPermission permission, int limit)
        {
            this.Permission = permission;
            this.Limit = limit;
        }

        public UploadPermission Permission { get; private set; }
        public int Limit { get; private set; }
    }
}
