/*
 * Reply envelope carrying a BindingInfoModel in Response.
 */
using garriTra.Models.User.Info;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class BindingInfoRespone : NormalHttpRespone<BindingInfoModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BindingInfoRespone() { }

        /// <summary>
        /// Marked for Json.NET, which passes serverTime, errno, error and response from the JSON by
        /// name into the base constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public BindingInfoRespone(int serverTime, ErrorCode errno, string error, BindingInfoModel response)
            : base(serverTime, errno, error, response) { }
    }
}
