using System.Globalization;
using System.Windows.Media;
using Newtonsoft.Json;

namespace garriTra.Models.Converters
{
    /// <summary>
    /// 矢量图像转换（将字符Path转换为Geometry）
    /// </summary>
    public class StringGeometryConverter : JsonConverter<System.Windows.Media.Geometry>
    {
        /// <summary>
        /// Writes the geometry's flattened path text as a JSON string.
        /// </summary>
        public override void WriteJson(JsonWriter writer, System.Windows.Media.Geometry value, JsonSerializer serializer)
        {
            var geometry = value.GetFlattenedPathGeometry();
            // The path text is written in the invariant culture's dot and comma form, so
            // it reads back with "," separators whatever the current culture is.
            var body = geometry.ToString(CultureInfo.InvariantCulture);
            writer.WriteValue(body);
         }

        public override System.Windows.Media.Geometry ReadJson(JsonReader reader, System.Type objectType, System.Windows.Media.Geometry existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            // A non-string token, JSON null included, gives a null geometry.
            if (reader.Value is string body)
            {
                return System.Windows.Media.Geometry.Parse(body);
            }

            return null;
        }
    }
}
