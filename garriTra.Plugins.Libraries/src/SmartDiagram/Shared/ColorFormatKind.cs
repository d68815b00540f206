/*
 * Which part of a shape a color applies to; StringEnumConverter makes Json.NET write names such as
 * "Fill" rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ColorFormatKind
    {
        Fill,
        Line,
        Text
    }
}
