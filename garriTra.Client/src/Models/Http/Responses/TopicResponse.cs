/*
 * Reply envelope carrying a TopicModel, taken from the Session models, in Response.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class TopicResponse : NormalHttpRespone<TopicModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopicResponse() { }

        /// <summary>
        /// Json.NET passes the JSON values in here by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public TopicResponse(int serverTime, ErrorCode errno, string error, TopicModel response)
            : base(serverTime, errno, error, response) { }
    }
}
