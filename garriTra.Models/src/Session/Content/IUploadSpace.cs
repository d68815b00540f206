/*
 * A named storage space with an icon, used and total amounts, and an unlimited flag.
 */
namespace garriTra.Models.Session.Content
{
    public interface IUploadSpace : INameWithId
    {
        IUrlIcon Icon { get; }
        double Used { get; }
        double Total { get; }
        bool Unlimited { get; }
    }
}
