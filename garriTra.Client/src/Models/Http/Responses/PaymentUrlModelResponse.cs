/*
 * Reply envelope carrying a PaymentUrlModel in Response.
 */
using garriTra.Models.Store;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http.Responses {
    public class PaymentUrlModelResponse : NormalHttpRespone<PaymentUrlModel> {
        /// <summary>
        /// Gives an envelope whose properties stay at their defaults for good, as none of them has
        /// a setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PaymentUrlModelResponse() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PaymentUrlModelResponse(int serverTime, ErrorCode errno, string error, PaymentUrlModel response)
            : base(serverTime, errno, error, response) { }
    }
}
