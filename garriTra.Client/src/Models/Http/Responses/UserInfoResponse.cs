/*
 * Reply envelope carrying a UserInfoResponseModel in Response.
 */
using garriTra.Models.User.Info;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class UserInfoResponse : NormalHttpRespone<UserInfoResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserInfoResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor, passing the JSON values by name; the
        /// empty body adds nothing to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UserInfoResponse(int serverTime, ErrorCode errno, string error, UserInfoResponseModel response)
            : base(serverTime, errno, error, response) {

        }
    }
}
