/*
 * Reply envelope carrying an InvitedUsersModel in Response.
 */
using garriTra.Models.User.Invite;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class InvitedUsersModelResponse : NormalHttpRespone<InvitedUsersModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvitedUsersModelResponse() { }

        /// <summary>
        /// [JsonConstructor] makes Json.NET use this constructor instead of the empty one, passing
        /// JSON values in by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public InvitedUsersModelResponse(int serverTime, ErrorCode errno, string error, InvitedUsersModel response)
            : base(serverTime, errno, error, response) { }
    }
}
