/*
 * Read-only visibility, enabled state and caption of a button.
 */
namespace garriTra.Models.Session
{
    public interface IButton
    {
        bool IsVisible { get; }

        bool IsEnabled { get; }

        string Content { get; }
    }
}
