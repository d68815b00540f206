/*
 * Vertical placement option; JSON holds the member name, so the numeric values matter only inside
 * code.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum VerticalAlignmentKind
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
        Stretch = 3
    }
}
