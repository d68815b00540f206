/*
 * Vector icon whose Type is always Path. The converter attributes make Data travel as
 * invariant-culture path text and Color as a hex string. A non-string token reads as null geometry
 * or default colour.
 */
using System.Windows.Media;
using garriTra.Models.Converters;
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class PathIconModel : IPathIcon
    {
        private readonly IconKind _type;
        private readonly System.Windows.Media.Geometry _data;
        private readonly System.Windows.Media.Color _color;

        [JsonConstructor]
        public PathIconModel(System.Windows.Media.Geometry data, System.Windows.Media.Color color)
        {
            _type = IconKind.Path;
            _data = data;
            _color = color;
        }

        public IconKind Type => _type;

        [JsonConverter(typeof(StringGeometryConverter))]
        public System.Windows.Media.Geometry Data => _data;

        [JsonConverter(typeof(StringColorConverter))]
        public System.Windows.Media.Color Color => _color;
    }
}
