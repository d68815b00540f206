/*
 * Kinds of binding item, written to JSON by exact member name, such as Postion, so the names must
 * stay unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BindingItemType
    {
        Adjustment,
        Color,
        ColorGroup,
        Icon,
        Postion,
        Text,
        RelativePostion
    }
}
