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
            // The path text is changed from a comma and semicolon form to a dot and comma form, so
            // a ";"-separated point list reads back with "," separators.
            var body = geometry.ToString().Replace(",", ".").Replace(";", ",");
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
