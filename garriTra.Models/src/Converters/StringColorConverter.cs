/*
 * Converts a WPF Color to and from a hex string in JSON by way of the ColorSpaces RGB type.
 * Reading any token that is not a string yields default(Color), which has every channel, alpha
 * included, at zero.
 */
using Newtonsoft.Json;
using System.Windows.Media;
using ColorSpaces.Converters;

namespace garriTra.Models.Converters
{
    public class StringColorConverter : JsonConverter<System.Windows.Media.Color>
    {
        public override void WriteJson(JsonWriter writer, System.Windows.Media.Color value, JsonSerializer serializer)
        {
            var rgb = value.ToRgb();
            var hex = rgb.ToHex();
            writer.WriteValue(hex);
        }

        public override System.Windows.Media.Color ReadJson(JsonReader reader, System.Type objectType, System.Windows.Media.Color existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            if (reader.Value is string hex)
            {
                var rgb = HexConverter.ToRgb(hex);
                return global::ColorSpaces.Converters.ColorConverter.ToColor(rgb);
            }

            return default;
        }
    }
}
