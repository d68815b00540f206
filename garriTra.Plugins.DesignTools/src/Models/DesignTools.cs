/*
 * Defines the tool categories and the measuring units.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.DesignTools.Models
{
    /// <summary>
    /// Json.NET writes and reads these values by name, for example "Alignment" instead of 0, so
    /// renaming a member changes the JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DesignToolsKind
    {
        Alignment,

        Size,

        Position,

        Selection,

        Vector,

        Clipboard,

        Dock,

        Rotation,

        ShapeFormat,

        Margin
    }

    public enum Unit
    {
        Centimeter,

        Inch
    }
}
