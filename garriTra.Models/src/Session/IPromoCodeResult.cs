/*
 * The result of a promo code: a type string, a Duration with its Period, a currency, a money
 * amount, a format string and a description.
 */
namespace garriTra.Models.Session
{
    public interface IPromoCodeResult
    {
        string Type { get; }
        int Duration { get; }
        string Period { get; }
        string Currency { get; }
        double Money { get; }
        string StringFormat { get; }
        string Description { get; }
    }
}
