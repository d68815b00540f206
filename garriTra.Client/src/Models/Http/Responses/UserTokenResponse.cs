/*
 * Reply envelope carrying a UserTokenModel in Response.
 */
using garriTra.Models.User.Login;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UserTokenResponse : NormalHttpRespone<UserTokenModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserTokenResponse() { }

        /// <summary>
        /// Json.NET fills the inherited get-only properties through this constructor, matching JSON
        /// fields to parameter names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UserTokenResponse(int serverTime, ErrorCode errno, string error, UserTokenModel response)
            : base(serverTime, errno, error, response) { }
    }
}
