/*
 * A social entry with a path icon, a detail holding an icon and a URL, and a detail visibility
 * flag.
 */
namespace garriTra.Models.Session
{
    public interface ISocialIcon : INameWithId
    {
        IPathIcon Icon { get; }
        IIconDetail Detail { get; }
        bool DetailIconVisible { get; }
    }
}
