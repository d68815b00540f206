/*
 * Reply envelope carrying a PromoCodeResultModel in Response.
 */
using garriTra.Models.Store;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class PromoCodeResultModelResponse : NormalHttpRespone<PromoCodeResultModel> {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PromoCodeResultModelResponse() { }

        /// <summary>
        /// Json.NET uses this constructor rather than the empty one and passes each JSON field to
        /// the parameter with its name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PromoCodeResultModelResponse(int serverTime, ErrorCode errno, string error, PromoCodeResultModel response)
            : base(serverTime, errno, error, response) { }
    }
}
