/*
 * Reply envelope carrying an UpdateModel in Response.
 */
using garriTra.Models.Updates;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UpdateResponse : NormalHttpRespone<UpdateModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateResponse() { }

        /// <summary>
        /// Json.NET fills the get-only properties only through this constructor, by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UpdateResponse(int serverTime, ErrorCode errno, string error, UpdateModel response)
            : base(serverTime, errno, error, response) { }
    }
}
