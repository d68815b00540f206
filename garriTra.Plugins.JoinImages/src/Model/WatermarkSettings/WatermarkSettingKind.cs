/*
 * Watermark kinds, serialized by Json.NET as their names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings;

[JsonConverter(typeof(StringEnumConverter))]
public enum WatermarkSettingKind
{
    None = 0,
    Text = 1,
    Pattern = 2,
    Image = 3,
}
