/*
 * Immutable content author holding a name and an avatar icon.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;

    public class ContentAuthorModel : garriTra.Models.Session.Content.IContentAuthor
    {
        /// <summary>
        /// Takes the concrete UrlIconModel and exposes it only as IUrlIcon.
        /// </summary>
        public ContentAuthorModel(string name, UrlIconModel avatar)
        {
            Name = name;
            Avatar = avatar;
        }
        public string Name { get; }
        public IUrlIcon Avatar { get; }
    }
}
