/*
 * An order charge request, plus whether the premium protocol was agreed to.
 */
namespace garriTra.Models.Session
{
    public interface IOrderRequest : IOrderChargeRequest
    {
        bool IsPremiumProtocolAgreed { get; }
    }
}
