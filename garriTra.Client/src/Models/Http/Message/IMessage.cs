/*
 * Describes a message by its event kind and whether it closes the window.
 */
#nullable enable

namespace garriTra.Client.Models.Http.Message
{
    public interface IMessage
    {
        MessageKind Event { get; }
        bool CloseWindow { get; }
    }
}
