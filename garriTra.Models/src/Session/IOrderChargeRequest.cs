/*
 * Input for a charge: a product id, a quantity, a promo code string and a payment string.
 */
namespace garriTra.Models.Session
{
    public interface IOrderChargeRequest
    {
        int ProductId { get; }
        int Quantity { get; }
        string PromoCode { get; }
        string Payment { get; }
    }
}
