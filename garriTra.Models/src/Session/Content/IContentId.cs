/*
 * Wraps a single string content identifier in a read-only property.
 */
namespace garriTra.Models.Session.Content
{
    public interface IContentId
    {
        string Id { get; }
    }
}
