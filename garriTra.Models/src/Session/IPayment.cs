/*
 * A payment option: the Id and Name from INameWithId, plus a URL icon.
 */
namespace garriTra.Models.Session
{
    public interface IPayment : INameWithId
    {
        IUrlIcon Icon { get; }
    }
}
