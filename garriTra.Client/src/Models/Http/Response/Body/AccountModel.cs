/*
 * Immutable account record that Newtonsoft.Json fills through the annotated constructor. Equality
 * and hashing use only Id, so two accounts with the same Id but different name or icon count as
 * the same key in a set or dictionary.
 */
using Newtonsoft.Json;
using System;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AccountModel : IAccount, INameWithId
    {

        private readonly String _id;

        private readonly String _name;

        private readonly IPathIcon _icon;

        [JsonConstructor]
        public AccountModel(string id, string name, PathIconModel icon)
        {
            this._id = id;
            this._name = name;
            this._icon = icon;
        }

        public string Id => this._id;

        public string Name => this._name;

        public IPathIcon Icon => this._icon;

        protected bool Equals(AccountModel other)
        {
            // string.Equals is ordinal and case-sensitive, and two null Ids compare equal.
            return string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a subclass never equals a base
            // AccountModel.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AccountModel)obj);
        }

        public override int GetHashCode()
        {
            // A null Id hashes to 0, which agrees with null Ids being equal.
            return Id != null ? Id.GetHashCode() : 0;
        }

    }

}
