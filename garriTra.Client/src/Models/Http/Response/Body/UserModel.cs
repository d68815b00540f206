/*
 * Top-level user record deserialized through the marked constructor, which takes a concrete model
 * type for each nested part while the properties expose their interfaces. Equality covers the id,
 * profile, account, status and subscriptions.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UserModel : IUser
    {
        [JsonConstructor]
        public UserModel(string id, ProfileModel profile, AccountModel account, UserStatus status,
            SubscriptionsModel subscriptions, PrivilegesModel privileges, UserButtonsModel buttons)
        {
            Id = id;
            Profile = profile;
            Account = account;
            Status = status;
            Subscriptions = subscriptions;
            Privileges = privileges;
            Buttons = buttons;
        }

        public string Id { get; }

        public IProfile Profile { get; }

        public IAccount Account { get; }

        public UserStatus Status { get; }

        public ISubscriptions Subscriptions { get; }

        public IPrivileges Privileges { get; }

        public IUserButtons Buttons { get; }

        protected bool Equals(UserModel other)
        {
            // Privileges and Buttons are left out, so two users that differ only there compare
            // equal; nested parts use their own Equals, for example subscriptions by current id
            // and item sequence.
            return Id == other.Id
                   && Equals(Profile, other.Profile)
                   && Equals(Account, other.Account)
                   && Status == other.Status
                   && Equals(Subscriptions, other.Subscriptions);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a subclass instance never equals a UserModel.
            if (obj.GetType() != GetType()) return false;
            return Equals((UserModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Profile != null ? Profile.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Account != null ? Account.GetHashCode() : 0);
                // Status enters the hash as its int value; the same five fields as in Equals are
                // mixed in, and each null one adds 0.
                hashCode = (hashCode * 397) ^ (int) Status;
                hashCode = (hashCode * 397) ^ (Subscriptions != null ? Subscriptions.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
