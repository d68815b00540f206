/*
 * Pairs a payment method with a promo code string; the constructor sets both, and both stay
 * settable afterwards.
 */
namespace garriTra.Models.Store
{
    public class PromoCodeRequestModel
    {
        public PromoCodeRequestModel(PaymentMethod payment, string promoCode)
        {
            Payment = payment;
            PromoCode = promoCode;
        }

        public PaymentMethod Payment { get; set; }

        public string PromoCode { get; set; }

    }

}
