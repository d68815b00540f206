/*
 * Defines a token that carries a session id, along with the kinds of notification and notification
 * body.
 */
using System.Runtime.Serialization;

#nullable enable

namespace garriTra.Client.Models.Http.Response.Body
{
    public interface IUserToken
    {
        string SessionId { get; }
    }

    public enum NotificationBodyKind
    {
        /// <summary>
        /// The EnumMember value sets the text form, so ReadRequired appears as "read_required"
        /// under serializers that honor it.
        /// </summary>
        [EnumMember(Value = "normal")]
        Normal,
        [EnumMember(Value = "read_required")]
        ReadRequired,
    }

    public enum NotificationKind
    {
        [EnumMember(Value = "bulletin")]
        Bulletin,
        [EnumMember(Value = "withdrawal")]
        Withdrawal,
    }
}
