/*
 * Immutable message shapes read from JSON. A base type carries the event kind and whether a window
 * should close, a generic subclass adds a typed body, and two body types hold a code or a URL.
 * Newtonsoft builds each one through its marked constructor, matching parameter names to JSON
 * property names.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Message
{
    public class Message: IMessage
    {
        [JsonConstructor]
        public Message(MessageKind @event, bool closeWindow)
        {
            Event = @event;
            CloseWindow = closeWindow;
        }

        public MessageKind Event { get; }

        public bool CloseWindow { get; }

       
    }

    /// <summary>
    /// The constraint allows only IMessageBody types as the body, such as the two bodies below.
    /// </summary>
    public class Message<T>: Message
        where T : IMessageBody
    {
        [JsonConstructor]
        public Message(MessageKind @event, bool closeWindow, T body)
            : base(@event, closeWindow)
        {
            Body = body;
        }

        public T Body { get; }
    }

    public class MessageBody : IMessageBody
    {

    }

    public class UserLoggedInBody : MessageBody
    {
        [JsonConstructor]
        public UserLoggedInBody(string code)
        {
            Code = code;
        }

        public string Code { get;}
    }

    public class GotoUrlBody : MessageBody
    {
        [JsonConstructor]
        public GotoUrlBody(string url)
        {
            Url = url;
        }

        public string Url {get; }
    }
}
