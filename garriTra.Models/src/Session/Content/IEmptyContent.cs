/*
 * Describes placeholder content with a thumbnail, description text and an advertisement given as
 * feedback.
 */
namespace garriTra.Models.Session.Content
{
    public interface IEmptyContent
    {
        string Thumbnail { get; }

        string Description { get; }

        IAdvertisement Feedback { get; }
    }
}
