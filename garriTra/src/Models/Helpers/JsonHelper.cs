/*
 * Wraps Newtonsoft.Json around one shared settings object that writes camelCase property names and
 * enums as camelCase strings, and builds serializer error handlers that log the value that failed.
 */
using System;
using garriTra.Logger;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace garriTra.Models.Helpers
{
    public static class JsonHelper
    {
        public static EventHandler<ErrorEventArgs> JsonSerializerErrorHandler(object value)
        {
            // The handler names the value itself when it is a string, otherwise its runtime type.
            return (sender, args) =>
                Log.Error(args.ErrorContext.Error,
                    value is string
                        ? $"无法序列化目标字符：{value}"
                        : $"无法序列化目标类型：{value.GetType()}", false);
        }

        public static readonly JsonSerializerSettings JsonSerializerCamelCaseSettings = new JsonSerializerSettings()
        {
            ContractResolver = new DefaultContractResolver()
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            }
        };

        /// <summary>
        /// Static field initializers run before this body, so the settings already exist here; the
        /// true argument still lets integer enum values deserialize.
        /// </summary>
        static JsonHelper()
        {
            JsonSerializerCamelCaseSettings.Converters.Add(new StringEnumConverter(new CamelCaseNamingStrategy(), true));
        }

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonSerializerCamelCaseSettings);
        }

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonSerializerCamelCaseSettings);
        }

        public static string SerializeObject(object value)
        {
            return Serialize(value);
        }

        /// <summary>
        /// Null input returns default(T).
        /// </summary>
        public static T DeserializeObject<T>(string value)
        {
            return value == null ? default(T) : Deserialize<T>(value);
        }
    }
}
