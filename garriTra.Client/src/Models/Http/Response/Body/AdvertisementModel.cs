/*
 * Immutable advertisement models that Newtonsoft.Json builds through the marked constructors,
 * matching JSON properties to constructor parameters by name. The icon variant passes the shared
 * fields through to the base constructor and adds only the icon.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;

    public class AdvertisementModel : IAdvertisement
    {
        /// <summary>
        /// The parameter is the concrete ActionButtonModel so the deserializer knows what type to
        /// create, while Button exposes it only as IActionButton.
        /// </summary>
        [JsonConstructor]
        public AdvertisementModel(string thumbnail, string title, string description, ActionButtonModel button)
        {
            Thumbnail = thumbnail;
            Title = title;
            Description = description;
            Button = button;
        }

        public string Thumbnail { get; }
        public string Title { get; }
        public string Description { get; }
        public IActionButton Button { get; }
    }

    public class AdvertisementWithIconModel : AdvertisementModel, IAdvertisementWithIcon
    {
        [JsonConstructor]
        public AdvertisementWithIconModel(string thumbnail, string title, string description, ActionButtonModel button, UrlIconModel icon) : base(thumbnail, title, description, button)
        {
            Icon = icon;
        }

        public IUrlIcon Icon { get; }
    }
}
