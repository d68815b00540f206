/*
 * Immutable order request body holding product, quantity, payment, promo code and premium-protocol
 * consent, all fixed at construction.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class OrderModel
    {
        private readonly int productId;
        private readonly string promoCode = default;
        private readonly string payment = default;
        private readonly int quantity;
        private readonly bool isPremiumProtocolAgreed;


        /// <summary>
        /// Here payment comes before promoCode, the reverse of OrderChargeRequestModel, so
        /// positional callers must follow this signature; Newtonsoft.Json matches the parameters by
        /// name.
        /// </summary>
        [JsonConstructor]
        public OrderModel(int productId, int quantity, string payment, string promoCode, bool isPremiumProtocolAgreed)
        {
            this.productId = productId;
            this.promoCode = promoCode;
            this.quantity = quantity;
            this.isPremiumProtocolAgreed = isPremiumProtocolAgreed;
            this.payment = payment;
        }

        public int ProductId => productId;

        public string PromoCode => promoCode;

        public string Payment => payment;

        public int Quantity => quantity;

        public bool IsPremiumProtocolAgreed => isPremiumProtocolAgreed;
    }
}
