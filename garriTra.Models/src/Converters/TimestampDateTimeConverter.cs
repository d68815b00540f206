/*
 * Converts DateTime to and from Unix timestamps in JSON, writing the timestamp as a string rather
 * than a number. When reading, it tries numeric text first and falls back to ordinary date text.
 */
using Newtonsoft.Json;
using System;
using garriTra.Helpers.TimeHelper;

namespace garriTra.Models.Converters
{
    public class TimestampDateTimeConverter : JsonConverter<DateTime>
    {
        public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
        {
            // The timestamp goes out as quoted text, so anything reading it must accept a string
            // as well as a number.
            var body = UnixTimeStampHelper.GetUnixTimeStamp(value).ToString();
            writer.WriteValue(body);
        }

        public override DateTime ReadJson(JsonReader reader, System.Type objectType, DateTime existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            // A JSON number or string both end up as text here, so 1600000000 and "1600000000"
            // take the same path. Blank text returns default(DateTime).
            var body = reader.Value?.ToString();
            if (string.IsNullOrWhiteSpace(body))
            {
                return default;
            }

            if (long.TryParse(body, out var timeStampLong))
            {
                return UnixTimeStampHelper.ConvertToDateTime(timeStampLong);
            }

            // This fallback parses with the current culture, so the same date text can read
            // differently on another machine. Unparsable text gives default(DateTime).
            if (DateTime.TryParse(body, out var time))
            {
                return time;
            }

            return default;
        }
    }
}
