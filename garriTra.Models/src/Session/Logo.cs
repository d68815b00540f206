/*
 * Immutable logo made of a URL image and a path-geometry text. Its constructor takes concrete
 * types so Json.NET can build them.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class Logo : ILogo
    {
        private readonly IUrlIcon _image;
        private readonly IPathIcon _text;

        [JsonConstructor]
        public Logo(UrlIconModel image, PathIconModel text)
        {
            _image = image;
            _text = text;
        }

        public IUrlIcon Image => _image;

        public IPathIcon Text => _text;
    }
}
