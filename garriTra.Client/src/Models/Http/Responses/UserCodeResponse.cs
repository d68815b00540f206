/*
 * Reply envelope carrying a UserCodeModel, the same payload type as SignUpResponse.
 */
using garriTra.Models.User.Login;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UserCodeResponse : NormalHttpRespone<UserCodeModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserCodeResponse() { }

        /// <summary>
        /// Json.NET builds instances here by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UserCodeResponse(int serverTime, ErrorCode errno, string error, UserCodeModel response)
            : base(serverTime, errno, error, response) { }
    }
}
