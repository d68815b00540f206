/*
 * URL-based icon whose Type is always Url, with value equality on Type and Data so equal URLs
 * compare equal and hash alike.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class UrlIconModel : IUrlIcon
    {
        private readonly IconKind _type;
        private readonly string _data;

        [JsonConstructor]
        public UrlIconModel(string data)
        {
            _type = IconKind.Url;
            _data = data;
        }

        public IconKind Type => _type;

        public string Data => _data;

        protected bool Equals(UrlIconModel other)
        {
            return Type == other.Type && string.Equals(Data, other.Data);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so a subclass instance never equals a plain
            // UrlIconModel.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((UrlIconModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Data's hash is mixed with the Type multiplied by 397. Unchecked lets the product
                // wrap instead of throwing, and null Data contributes 0.
                return ((int) Type * 397) ^ (Data != null ? Data.GetHashCode() : 0);
            }
        }
    }
}
