/*
 * Dialog content: a title, a message, labels for OK and Cancel, and a path icon.
 */
namespace garriTra.Models.Session
{
    public interface IDialog
    {
        string Title { get; }
        string Message { get; }
        string OkContent { get; }
        string CancelContent { get; }
        IPathIcon Icon { get; }
    }
}
