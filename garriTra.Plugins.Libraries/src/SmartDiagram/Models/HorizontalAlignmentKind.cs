/*
 * Horizontal placement option; JSON holds the member name, so the numeric values matter only
 * inside code.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HorizontalAlignmentKind
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Stretch = 3
    }
}
