/*
 * Reply envelope carrying a ContentDownloadModel in Response.
 */
using garriTra.Models.Content;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class ContentDownloadResponse : NormalHttpRespone<ContentDownloadModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContentDownloadResponse() { }

        /// <summary>
        /// Json.NET calls this constructor, matching each JSON property to the parameter of the
        /// same name, and the base stores them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ContentDownloadResponse(int serverTime, ErrorCode errno, string error, ContentDownloadModel response)
            : base(serverTime, errno, error, response) { }
    }
}
