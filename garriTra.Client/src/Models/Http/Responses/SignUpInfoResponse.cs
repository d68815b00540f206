/*
 * Reply envelope carrying a SignUpInfoModel in Response.
 */
using garriTra.Models.User.Signup;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class SignUpInfoResponse : NormalHttpRespone<SignUpInfoModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SignUpInfoResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor because the properties it sets have no
        /// setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public SignUpInfoResponse(int serverTime, ErrorCode errno, string error, SignUpInfoModel response)
           : base(serverTime, errno, error, response) { }
    }
}
