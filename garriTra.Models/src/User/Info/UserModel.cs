/*
 * Holds an immutable user record that Json.NET builds through its attributed constructor, with
 * Expiration read through a timestamp converter. Equality and hashing depend only on UserId. Two
 * instances with the same id but a different nickname, status or permission therefore compare
 * equal and occupy the same slot as hash set entries or dictionary keys.
 */
using System;
using Newtonsoft.Json;
using garriTra.Models.Converters;
using garriTra.Models.User.Login;

namespace garriTra.Models.User.Info
{
    public class UserModel
    {
        [JsonConstructor]
        public UserModel(int userId, AccountType accountType, string nickname, string avatar, Gender gender,
            int province, int city, UserGroup group, UserPermission permission, UserStatus status,
            DateTime? expiration)
        {
            this.UserId = userId;
            this.AccountType = accountType;
            this.Nickname = nickname;
            this.Avatar = avatar;
            this.Gender = gender;
            this.Province = province;
            this.City = city;
            this.Group = group;
            this.Permission = permission;
            this.Expiration = expiration;
            this.Status = status;
        }

        public int UserId { get; private set; }
        public AccountType AccountType { get; private set; }
        public string Nickname { get; private set; }
        public string Avatar { get; private set; }
        public Gender Gender { get; private set; }
        public int Province { get; private set; }
        public int City { get; private set; }
        public UserGroup Group { get; private set; }
        public UserPermission Permission { get; private set; }
        public UserStatus Status { get; private set; }

        /// <summary>
        /// Nullable so that a user can have no expiration at all.
        /// </summary>
        [JsonConverter(typeof (TimeStampToDateTimeConverter))]
        public DateTime? Expiration { get; private set; }

        /// <summary>
        /// Expects a non-null argument; the public Equals rules out null and a differing runtime
        /// type before calling this.
        /// </summary>
        protected bool Equals(UserModel other)
        {
            return UserId == other.UserId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a subclass instance never equals a plain
            // UserModel with the same id.
            if (obj.GetType() != GetType()) return false;
            return Equals((UserModel) obj);
        }

        public override int GetHashCode()
        {
            // The id itself serves as the hash, which matches Equals comparing ids only.
            return UserId;
        }
    }
}
