/*
 * Picks the fill, line or text color; StringEnumConverter stores the member name in JSON, so
 * renaming a member breaks reading earlier JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ColorFormatKind
    {
        Fill = 0,
        Line = 1,
        Text = 2
    }
}
