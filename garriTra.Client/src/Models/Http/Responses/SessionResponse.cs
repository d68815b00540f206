/*
 * Reply envelope carrying a SessionModel in Response.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class SessionResponse : NormalHttpRespone<SessionModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SessionResponse() { }

        /// <summary>
        /// Marked for Json.NET, which feeds the JSON values in by parameter name and the base
        /// stores them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public SessionResponse(int serverTime, ErrorCode errno, string error, SessionModel response)
            : base(serverTime, errno, error, response) { }
    }
}
