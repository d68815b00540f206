/*
 * Gives a message a UserLoggedInBody, so Json.NET builds it through the marked constructor and
 * hands each field to the base.
 */
using garriTra.Client.Models.Http.Response.Body;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Message
{
    public class UserLoggedInMessage : Message<UserLoggedInBody>
    {
        [JsonConstructor]
        public UserLoggedInMessage(MessageKind @event, bool closeWindow, UserLoggedInBody body)
            : base(@event, closeWindow, body)
        {
        }
    }
}
