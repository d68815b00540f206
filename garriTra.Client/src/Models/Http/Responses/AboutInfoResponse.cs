/*
 * Reply envelope carrying an AboutInfoModel in Response.
 */
using garriTra.Client.Models.Http.Requests;
using garriTra.Models.User.About;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class AboutInfoResponse : NormalHttpRespone<AboutInfoModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AboutInfoResponse() { }

        /// <summary>
        /// Json.NET builds instances here, matching JSON names to parameters, as the inherited
        /// get-only properties have no setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public AboutInfoResponse(int serverTime, ErrorCode errno, string error, AboutInfoModel response)
            : base(serverTime, errno, error, response) { }
    }
}
