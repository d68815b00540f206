/*
 * An immutable request for a payment link holding the product, promo code, quantity, chosen
 * payment method and premium protocol consent, all fixed at construction and exposed through
 * getters only.
 */
namespace garriTra.Models.Store
{
    public class PaymentUrlRequestModel
    {
        private readonly int _productId;
        private readonly string _promoCode;
        private readonly int _quantity;
        private readonly PaymentMethod _payment;
        private readonly bool _isPremiumProtocolAgreed;
        /// <summary>
        /// Values are stored as given with no range or null checks, so callers must supply a valid
        /// quantity and product id.
        /// </summary>
        public PaymentUrlRequestModel(int productId, string promoCode, int quantity, PaymentMethod payment, bool isPremiumProtocolAgreed)
        {
            _productId = productId;
            _promoCode = promoCode;
            _quantity = quantity;
            _payment = payment;
            _isPremiumProtocolAgreed = isPremiumProtocolAgreed;
        }

        public int ProductId
        {
            get
            {
                return _productId;
            }
        }

        public string PromoCode
        {
            get
            {
                return _promoCode;
            }
        }

        public int Quantity
        {
            get
            {
                return _quantity;
            }
        }

        /// <summary>
        /// Uses the same PaymentMethod type as PaymentModel.Type, so a selected option's Type can
        /// be passed straight in.
        /// </summary>
        public PaymentMethod Payment
        {
            get
            {
                return _payment;
            }
        }

        public bool IsPremiumProtocolAgreed
        {
            get
            {
                return _isPremiumProtocolAgreed;
            }
        }
    }
}
