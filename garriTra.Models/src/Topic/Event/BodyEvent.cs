/*
 * Events found in a topic message body, written as hyphenated strings. Names differ from the
 * strings, so matching goes by the EnumMember value; for example, UserPremiumUpgraded is
 * "user-premium-changed".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Topic.Event
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BodyEvent
    {
        [EnumMember(Value = "user-logined")]
        UserLoggedIn,
        [EnumMember(Value = "user-status-updated")]
        UserStatusUpdated,
        [EnumMember(Value = "user-premium-changed")]
        UserPremiumUpgraded,
        [EnumMember(Value = "user-binding-changed")]
        UserBindingChanged,
        [EnumMember(Value = "user-kickedoff")]
        UserKickedOff
    }
}
