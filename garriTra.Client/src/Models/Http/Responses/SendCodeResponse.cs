/*
 * Reply envelope carrying a SendCodeResponseModel in Response.
 */
using garriTra.Models.User.Signup;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class SendCodeResponse : NormalHttpRespone<SendCodeResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SendCodeResponse() { }

        /// <summary>
        /// Json.NET builds instances through this constructor, the only place the inherited
        /// get-only properties can be set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public SendCodeResponse(int serverTime, ErrorCode errno, string error, SendCodeResponseModel response)
         : base(serverTime, errno, error, response) { }
    }
}
