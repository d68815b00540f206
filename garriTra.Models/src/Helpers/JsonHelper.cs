/*
 * Builds Json.NET settings that pick camelCase or snake_case property names and log any
 * serialization error together with the value being processed. Camel-case serialize and
 * deserialize helpers are built on top of these settings. Each call creates fresh settings, so the
 * error handler always names the value of that call.
 */
using System;
using garriTra.Logger;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Runtime.CompilerServices;

namespace garriTra.Models.Helpers
{
    public static class JsonHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventHandler<ErrorEventArgs> JsonSerializerErrorHandler(object value)
        {
            // The handler only logs. It does not set ErrorContext.Handled, so Json.NET still
            // throws after it runs. A string value is quoted in full, and any other value is shown
            // by its type name.
            return (sender, args) =>
                Log.Error(args.ErrorContext.Error,
                    value is string
                        ? $"无法序列化目标字符：{value}"
                        : $"无法序列化目标类型：{value.GetType()}", false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JsonSerializerSettings JsonSerializerCamelCaseSettings(object value)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                Error = JsonSerializerErrorHandler(value)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JsonSerializerSettings JsonSerializerSnakeCaseSettings(object value)
        {
            // SnakeCaseNamingStrategy maps a property such as FileUrl to file_url, where the
            // camel-case settings give fileUrl.
            return new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                },
                Error = JsonSerializerErrorHandler(value)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SerializeObject(object value)
        {
            var serializerSettings = JsonSerializerCamelCaseSettings(value);
            return JsonConvert.SerializeObject(value, null, serializerSettings);
        }

        /// <summary>
        ///     用于反序列化处理的相关方法集
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DeserializeObject<T>(string value)
        {
            // A null input returns default(T) without calling Json.NET.
            if (value == null)
                return default(T);

            var serializerSettings = JsonSerializerCamelCaseSettings(value);
            var deserializeObject = JsonConvert.DeserializeObject(value, typeof(T), serializerSettings);

            return (T) deserializeObject;
        }
    }
}
