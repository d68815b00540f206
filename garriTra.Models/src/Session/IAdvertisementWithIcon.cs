/*
 * Advertisement that adds a URL-based icon.
 */
namespace garriTra.Models.Session
{
    public interface IAdvertisementWithIcon : IAdvertisement
    {
        IUrlIcon Icon { get; }
    }
}
