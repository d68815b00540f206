/*
 * Holds a URL, its headers and a BrowserUrl kind. Equality and hashing look only at Type, so two
 * models that share a Type are equal even when their URLs or headers differ, and a hash set keeps
 * at most one model per kind.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public class BrowserUrlModel
    {
        public string Url { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public BrowserUrl Type { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a subclass never equals an instance of the
            // base class.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((BrowserUrlModel)obj);
        }

        protected bool Equals(BrowserUrlModel other)
        {
            return Type == other.Type;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (int)Type;
        }

        public static bool operator ==(BrowserUrlModel left, BrowserUrlModel right)
        {
            // Calls the static object.Equals, which handles null on either side before it reaches
            // the override.
            return Equals(left, right);
        }

        public static bool operator !=(BrowserUrlModel left, BrowserUrlModel right)
        {
            return !Equals(left, right);
        }
    }
}
