/*
 * Reply envelope carrying an InviteInfoModel in Response.
 */
using garriTra.Models.User.Invite;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class InviteInfoModelResponse : NormalHttpRespone<InviteInfoModel> {
        /// <summary>
        /// Empty envelope: all properties keep their defaults, so IsSuccessful then depends only on
        /// whether ErrorCode.Ok is the enum's default value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InviteInfoModelResponse() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public InviteInfoModelResponse(int serverTime, ErrorCode errno, string error, InviteInfoModel response)
            : base(serverTime, errno, error, response) { }
    }
}
