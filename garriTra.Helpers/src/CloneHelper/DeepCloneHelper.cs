/*
 * Deep-copies an object by round-tripping it through Json.NET serialization into a new T.
 */
using Newtonsoft.Json;

namespace garriTra.Helpers.CloneHelper
{
	public static class DeepCloneHelper
	{
		public static T DeepClone<T>(T obj)
		{
			var serializeObject = JsonConvert.SerializeObject(obj);

			return JsonConvert.DeserializeObject<T>(serializeObject);
		}
	}
}
