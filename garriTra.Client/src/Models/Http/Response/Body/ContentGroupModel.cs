/*
 * Immutable content group with a string id, a name and an icon, built by Newtonsoft.Json through
 * its constructor; the concrete UrlIconModel is exposed as IUrlIcon.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;

    public class ContentGroupModel : garriTra.Models.Session.Content.IContentGroup
    {
        [JsonConstructor]
        public ContentGroupModel(string id, string name, UrlIconModel icon)
        {
            Id = id;
            Name = name;
            Icon = icon;

        }
        public string Id { get; }

        public string Name { get; }

        public IUrlIcon Icon { get; }
    }
}
