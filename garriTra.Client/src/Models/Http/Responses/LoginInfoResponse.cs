/*
 * Reply envelope carrying a LoginInfoModel in Response.
 */
using garriTra.Models.User.Login;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class LoginInfoResponse : NormalHttpRespone<LoginInfoModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginInfoResponse() { }

        /// <summary>
        /// Json.NET builds instances here; without this constructor the get-only properties could
        /// not be filled from JSON.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public LoginInfoResponse(int serverTime, ErrorCode errno, string error, LoginInfoModel response)
            : base(serverTime, errno, error, response) { }
    }
}
