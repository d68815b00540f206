/*
 * Reply envelope carrying a ContentCountModel in Response.
 */
using garriTra.Models.Content;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class ContentCountResponse : NormalHttpRespone<ContentCountModel> {
        /// <summary>
        /// Produces an envelope with default values that stay fixed, since the properties have no
        /// setters; deserialized instances come from the other constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContentCountResponse() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ContentCountResponse(int serverTime, ErrorCode errno, string error, ContentCountModel response)
            : base(serverTime, errno, error, response) { }
    }
}
