/*
 * Returns the keyed resource cast to T, or default when it is missing or of another type.
 */
using System.Resources;

namespace garriTra.Helpers.ResourceHelper;

public static class ResourceManagerHelper {
    public static T? GetResource<T>(this ResourceManager resourceManager, string key) {
        return resourceManager.GetObject(key) is T value ? value : default;
    }
}
