/*
 * A URL with headers and a BrowserUrl kind, whose equality and hashing rest on Type alone.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models
{
    public class BrowserUrlModel
    {
        public string Url { get; set; }
        public Dictionary<string,string> Headers { get; set; }
        public BrowserUrl Type { get; set; }
        /// <summary>
        /// Models with different Url or Headers but the same Type are equal, and the exact-type
        /// check keeps a subclass instance from equaling a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BrowserUrlModel)obj);
        }

        protected bool Equals(BrowserUrlModel other)
        {
            return Type == other.Type;
        }

        public override int GetHashCode()
        {
            return (int)Type;
        }

        /// <summary>
        /// Static object.Equals handles nulls first, so two nulls are equal and one null gives
        /// false, before it calls the override.
        /// </summary>
        public static bool operator ==(BrowserUrlModel left, BrowserUrlModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BrowserUrlModel left, BrowserUrlModel right)
        {
            return !Equals(left, right);
        }
    }
}
