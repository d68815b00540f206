/*
 * Reply envelope carrying an AddressesModel in Response.
 */
using garriTra.Models.User.Info;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class AddressesResponse : NormalHttpRespone<AddressesModel> {
        /// <summary>
        /// Leaves all four properties at their defaults, and none can be set afterwards because
        /// they are get-only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddressesResponse() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public AddressesResponse(int serverTime, ErrorCode errno, string error, AddressesModel response)
            : base(serverTime, errno, error, response) { }
    }
}
