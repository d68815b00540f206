/*
 * An advertisement entry with an int id, a position, an image string, an action and tip text.
 */
namespace garriTra.Models.Session
{
    public interface IContentAdvertisement
    {
        int Id { get; }
        IPosition Position { get; }
        string Image { get; }
        IAction Action { get; }
        string Tip { get; }
    }
}
