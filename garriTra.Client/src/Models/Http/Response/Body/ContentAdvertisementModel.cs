/*
 * Immutable content advertisement built by Newtonsoft.Json whose identity rests on Id alone: two
 * instances with equal Id compare equal and hash alike even when image, position, action or tip
 * differ.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;

    public class ContentAdvertisementModel : IContentAdvertisement
    {
        [JsonConstructorAttribute]
        public ContentAdvertisementModel(int id, string image, PositionModel position, ActionModel action, string tip)
        {
            Id = id;
            Position = position;
            Image = image;
            Action = action;
            Tip = tip;
        }

        public int Id { get; }
        public string Image { get; }
        public IPosition Position { get; }
        public IAction Action { get; }
        public string Tip { get; }

        /// <summary>
        /// Compares only Id; other must be non-null, which the public Equals checks before calling
        /// here.
        /// </summary>
        protected bool Equals(ContentAdvertisementModel other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type check means a derived instance never equals a base instance
            // with the same Id.
            if (obj.GetType() != GetType()) return false;
            return Equals((ContentAdvertisementModel)obj);
        }

        public override int GetHashCode()
        {
            // Id is the hash itself, e.g. Id 42 hashes to 42, which keeps hashing consistent with
            // the Id-only equality.
            return Id;
        }
    }
}
