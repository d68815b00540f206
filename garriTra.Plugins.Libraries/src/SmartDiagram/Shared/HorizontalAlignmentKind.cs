/*
 * Horizontal alignment choices written by name through StringEnumConverter, so renaming a member
 * changes the JSON while reordering does not.
 */
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HorizontalAlignmentKind
    {
        Left,
        Center,
        Right,
        Stretch,
    }
}
