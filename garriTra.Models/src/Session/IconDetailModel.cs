/*
 * Immutable detail of a social icon, pairing a URL icon with a URL. The concrete UrlIconModel
 * parameter lets Json.NET construct it.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class IconDetailModel : IIconDetail
    {
        private readonly IUrlIcon _icon;
        private readonly string _url;

        [JsonConstructor]
        public IconDetailModel(UrlIconModel icon, string url)
        {
            _icon = icon;
            _url = url;
        }

        public IUrlIcon Icon => _icon;

        public string Url => _url;
    }
}
