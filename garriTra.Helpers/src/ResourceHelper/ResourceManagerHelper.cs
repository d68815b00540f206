/*
 * Extension that fetches a resource by key and returns it only when it is a T; a missing key or
 * another type yields default(T).
 */
using System.Resources;

namespace garriTra.Helpers.ResourceHelper
{
    public static class ResourceManagerHelper
    {
        public static T GetResource<T>(this ResourceManager resourceManager, string key)
        {
            var resource = resourceManager.GetObject(key);
            if (resource is T typedResource)
            {
                return typedResource;
            }

            return default(T);
        }
    }
}
