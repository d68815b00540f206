/*
 * Read-only action contract, implemented by ActionModel.
 */
namespace garriTra.Models.Session
{
    public interface IAction
    {
        ActionKind Type { get; }

        IDialog Dialog { get; }

        object Data { get; }
    }
}
