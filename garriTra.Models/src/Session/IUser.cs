using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Models.Session
{
    /// <summary>
    /// User status
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Temporary user (that doesn't login)
        /// </summary>
        Temp,

        /// <summary>
        /// User is normal [is login]
        /// </summary>
        Normal,

        /// <summary>
        /// Locked (something wrong)
        /// </summary>
        Locked
    }

    /// <summary>
    /// The signed in or temporary user with profile, account, subscriptions and buttons.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Id
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Profile
        /// </summary>
        IProfile Profile { get; }

        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Status
        /// </summary>
        UserStatus Status { get; }

        /// <summary>
        /// Subscriptions
        /// </summary>
        ISubscriptions Subscriptions { get; }

        /// <summary>
        /// Privileges
        /// </summary>
        IPrivileges Privileges { get; }

        /// <summary>
        /// Buttons
        /// </summary>
        IUserButtons Buttons { get; }
    }
}
