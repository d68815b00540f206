/*
 * Reply envelope whose Response is a ContentIdModel.
 */
using garriTra.Models.Content;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UploadResponse : NormalHttpRespone<ContentIdModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UploadResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor, since the inherited properties can be
        /// set nowhere else.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UploadResponse(int serverTime, ErrorCode errno, string error, ContentIdModel response)
            : base(serverTime, errno, error, response) { }
    }
}
