/*
 * Reply envelope carrying a DeviceResponseModel in Response.
 */
using garriTra.Models.Device;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class DeviceResponse : NormalHttpRespone<DeviceResponseModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceResponse() { }

        /// <summary>
        /// Json.NET fills the get-only inherited properties only through this constructor, passing
        /// JSON values by parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public DeviceResponse(int serverTime, ErrorCode errno, string error, DeviceResponseModel response)
            : base(serverTime, errno, error, response) { }
    }
}
