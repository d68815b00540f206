/*
 * Pairs a URL icon with a separate URL string.
 */
namespace garriTra.Models.Session
{
    public interface IIconDetail
    {
        IUrlIcon Icon { get; }
        string Url { get; }
    }
}
