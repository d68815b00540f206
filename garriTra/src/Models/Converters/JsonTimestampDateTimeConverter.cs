/*
 * Maps DateTime to JSON as a Unix timestamp in milliseconds, written as a string. Reading accepts
 * milliseconds, returned as local time, or any text DateTime.TryParse understands, and otherwise
 * gives default(DateTime).
 */
using System;
using Newtonsoft.Json;

namespace garriTra.Models.Converters {
    public class JsonTimestampDateTimeConverter : JsonConverter<DateTime> {
        public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer) {
            // DateTimeOffset takes the offset from value.Kind, with Utc giving zero and Local or
            // Unspecified giving the machine's local offset.
            var i = new DateTimeOffset(value).ToUnixTimeMilliseconds();
            writer.WriteValue(i.ToString());
        }

        public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue,
                                          JsonSerializer serializer) {
            var itemString = reader.Value?.ToString();

            if (string.IsNullOrEmpty(itemString)) {
                return default;
            }

            if (long.TryParse(itemString, out var time)) {
                // For example, "1000" becomes one second after the Unix epoch, converted to local
                // time.
                return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
            }

            if (DateTime.TryParse(itemString, out var date)) {
                return date;
            }

            return default;
        }
    }
}
