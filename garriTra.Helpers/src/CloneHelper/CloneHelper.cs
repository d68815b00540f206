/*
 * Makes deep copies by serializing an object to JSON and reading it back with Json.NET. A custom
 * contract resolver clears the ignored flag on every property, so members marked to be skipped are
 * copied too. Replace creation handling makes deserialized collections and objects replace the
 * values set by constructors instead of being merged into them.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace garriTra.Helpers.CloneHelper
{
    public static class CloneHelper
    {
        public static T DeepClone<T>(this T obj) where T : class
        {
            var settings = new JsonSerializerSettings { ContractResolver = IncludeIgnoredContractResolver.Instance, ObjectCreationHandling = ObjectCreationHandling.Replace };
            return JsonConvert.DeserializeObject<T>(
                JsonConvert.SerializeObject(obj, settings), settings);
        }

        /// <summary>
        /// A single shared instance is used, so the contracts that Json.NET caches per resolver are
        /// reused across calls.
        /// </summary>
        private class IncludeIgnoredContractResolver : DefaultContractResolver
        {
            private static readonly IncludeIgnoredContractResolver InstanceValue = new IncludeIgnoredContractResolver();

            private IncludeIgnoredContractResolver()
            {
            }

            public static IncludeIgnoredContractResolver Instance => InstanceValue;

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Ignored = false;
                return property;
            }
        }
    }
}
