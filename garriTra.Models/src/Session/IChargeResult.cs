/*
 * The result of a charge: the currency, the actual and saved amounts as doubles, and a
 * subscription.
 */
namespace garriTra.Models.Session
{
    public interface IChargeResult
    {
        string Currency { get; }
        double ActualAmount { get; }
        double SavedAmount { get; }
        ISubscription Subscription { get; }
    }
}
