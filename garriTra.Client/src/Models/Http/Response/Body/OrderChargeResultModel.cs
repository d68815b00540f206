/*
 * Combines a promo code result and a charge result into one IOrderChargeResult. The constructor
 * takes the concrete models so Newtonsoft.Json can build them, then stores them behind their
 * interfaces.
 */
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class OrderChargeResultModel : IOrderChargeResult
    {
        private readonly IPromoCodeResult promoCode = default;
        private readonly IChargeResult charge = default;


        [JsonConstructor]
        public OrderChargeResultModel(PromoCodeResultModel promoCode, ChargeResultModel charge)
        {
            this.promoCode = promoCode;
            this.charge = charge;
        }

        public IPromoCodeResult PromoCode => promoCode;

        public IChargeResult Charge => charge;
    }
}
