/*
 * Advertisement contract, whose button carries an action.
 */
namespace garriTra.Models.Session
{
    public interface IAdvertisement
    {
        string Thumbnail { get; }

        string Title { get; }

        string Description { get; }

        IActionButton Button { get; }
    }
}
