/*
 * Pairs a promo code result with a charge result.
 */
namespace garriTra.Models.Session
{
    public interface IOrderChargeResult
    {
        IPromoCodeResult PromoCode { get; } 
        IChargeResult Charge { get; }
    }
}
