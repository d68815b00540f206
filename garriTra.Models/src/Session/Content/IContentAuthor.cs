/*
 * Read-only author of a content item: a display name and an avatar given as a URL icon.
 */
namespace garriTra.Models.Session.Content
{
    public interface IContentAuthor
    {
        string Name { get; }
        IUrlIcon Avatar { get; }
    }
}
