/*
 * A button that also carries the action it runs.
 */
namespace garriTra.Models.Session
{
    public interface IActionButton : IButton
    {
        IAction Action { get; }
    }
}
