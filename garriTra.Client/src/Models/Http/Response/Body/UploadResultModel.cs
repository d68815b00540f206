/*
 * Result that holds an integer id array. The array itself is exposed, so callers can still
 * overwrite its elements.
 */
using Newtonsoft.Json;
using garriTra.Models.Session.Content;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UploadResultModel : IUploadResult
    {
        
        private readonly int[] _ids;

        [JsonConstructor]
        public UploadResultModel(int[] ids)
        {
            this._ids = ids;
        }

        public int[] Ids => this._ids;
    }
}
