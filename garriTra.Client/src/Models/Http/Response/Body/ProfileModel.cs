/*
 * User profile of a name and an avatar, with value equality over both fields.
 */
using garriTra.Models.Converters;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ProfileModel : IProfile
    {
        public ProfileModel(string name, UrlIconModel avatar)
        {
            Name = name;
            Avatar = avatar;
        }

        public string Name { get; }

        public IUrlIcon Avatar { get; }

        protected bool Equals(ProfileModel other)
        {
            // Avatar uses the static Equals, which treats two nulls as equal and otherwise calls
            // the avatar's own Equals.
            return string.Equals(Name, other.Name) && Equals(Avatar, other.Avatar);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ProfileModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null fields hash to 0; unchecked lets the multiply by 397 wrap instead of
                // throwing on overflow.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^
                       (Avatar != null ? Avatar.GetHashCode() : 0);
            }
        }
    }
}
