/*
 * Reply envelope carrying a PaymentInfoModel in Response.
 */
using garriTra.Models.Store;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class PaymentInfoModelResponse : NormalHttpRespone<PaymentInfoModel> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PaymentInfoModelResponse() { }

        /// <summary>
        /// Json.NET deserializes through this constructor, matching serverTime, errno, error and
        /// response to the JSON fields by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PaymentInfoModelResponse(int serverTime, ErrorCode errno, string error, PaymentInfoModel response)
            : base(serverTime, errno, error, response) { }
    }
}
