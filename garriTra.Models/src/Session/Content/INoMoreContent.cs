/*
 * Holds one description string, which IContents and IUploads expose as NoMore.
 */
namespace garriTra.Models.Session.Content
{
    public interface INoMoreContent
    {
        string Description { get; }
    }
}
