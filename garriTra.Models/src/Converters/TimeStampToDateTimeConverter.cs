/*
 * Json.NET converter that writes DateTime values as bare, unquoted Unix timestamps. It reads
 * either date text or integer timestamps back, and UnixTimeStampHelper does the arithmetic in both
 * directions.
 */
using System;
using garriTra.Helpers.TimeHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;

namespace garriTra.Models.Converters
{
    public class TimeStampToDateTimeConverter : DateTimeConverterBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteRawValue(UnixTimeStampHelper.GetUnixTimeStamp((DateTime) value).ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {

            // Date text is tried before the integer form. A missing or blank value reads as null.
            // So does a token that is neither date text nor an int, such as a number too large for
            // int.
            var stringValue = reader.Value?.ToString();
            if (string.IsNullOrWhiteSpace(stringValue))    
                return null;

            DateTime dateTimeValue;
            if (DateTime.TryParse(stringValue, out dateTimeValue))
                return dateTimeValue;

            int timeStamp;
            if (int.TryParse(stringValue, out timeStamp))
                return UnixTimeStampHelper.ConvertToDateTime(timeStamp);

            return null;
        }
    }
}
