/*
 * Extends the charge request with premium-protocol consent and implements IOrderRequest; the base
 * constructor stores the other four values.
 */
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class OrderRequestModel : OrderChargeRequestModel, IOrderRequest
    {
        private readonly bool isPremiumProtocolAgreed;

        /// <summary>
        /// The positional order follows the base, with promoCode before payment.
        /// </summary>
        [JsonConstructor]
        public OrderRequestModel(int productId, int quantity, string promoCode, string payment, bool isPremiumProtocolAgreed)
            : base(productId, quantity, promoCode, payment)
        {
            this.isPremiumProtocolAgreed = isPremiumProtocolAgreed;
        }

        public bool IsPremiumProtocolAgreed => isPremiumProtocolAgreed;
    }
}
