/*
 * Extends a button with the description text shown for its dialog.
 */
namespace garriTra.Models.Session
{
    public interface IDialogButton : IButton
    {
        string DialogDescription { get; }
    }
}
