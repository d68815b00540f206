/*
 * Immutable order-charge request implementing IOrderChargeRequest; product id, quantity, promo
 * code and payment are fixed at construction and exposed read-only.
 */
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class OrderChargeRequestModel : IOrderChargeRequest
    {
        private readonly int productId;
        private readonly int quantity;
        private readonly string promoCode = default;
        private readonly string payment = default;

        /// <summary>
        /// The fields are readonly and have no setters, so JsonConstructor makes Newtonsoft.Json
        /// build the object here, matching JSON properties to parameter names.
        /// </summary>
        [JsonConstructor]
        public OrderChargeRequestModel(int productId, int quantity, string promoCode, string payment)
        {
            this.productId = productId;
            this.promoCode = promoCode;
            this.quantity = quantity;
            this.payment = payment;
        }

        public int ProductId => productId;

        public int Quantity => quantity;

        public string PromoCode => promoCode;

        public string Payment => payment;
    }
}
