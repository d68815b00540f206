/*
 * Reply envelope carrying an UploadLimitResponseModel in Response.
 */
using garriTra.Models.Upload;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UploadLimitResponse : NormalHttpRespone<UploadLimitResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UploadLimitResponse() { }

        /// <summary>
        /// Json.NET uses this constructor over the empty one, matching JSON fields to parameter
        /// names; the base stores all four.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UploadLimitResponse(int serverTime, ErrorCode errno, string error, UploadLimitResponseModel response)
            : base(serverTime, errno, error, response) {
        }
    }
}
