/*
 * Lists the kinds of message events a client can receive.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#nullable enable

namespace garriTra.Client.Models.Http.Message
{
    /// <summary>
    /// Newtonsoft.Json writes and reads these values as their member names, such as "SignedIn",
    /// instead of numbers.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MessageKind
    {
        Unknown,
        SignedIn,
        SignedOut,
        ProfileUpdated,
        SubscriptionUpdated,
        BindingChanged,
        KickedOff,
        GotoUrl,
    }
}
