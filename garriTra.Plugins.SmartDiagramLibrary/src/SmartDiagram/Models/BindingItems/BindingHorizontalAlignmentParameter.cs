/*
 * Horizontal alignment choices, written to JSON by member name, so the names must stay stable.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BindingHorizontalAlignmentParameter
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
