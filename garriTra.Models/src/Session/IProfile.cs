/*
 * A user profile: a display name and an avatar given as a URL icon.
 */
namespace garriTra.Models.Session
{
    public interface IProfile
    {
        string Name { get; }
        IUrlIcon Avatar { get; }
    }
}
