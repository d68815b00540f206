/*
 * Folder operations (exists, create, get files, delete); each takes a message and returns an
 * untyped object.
 */
namespace garriTra.Models
{
    public interface INativeFolder
    {
        object Exists(Plugin.INative.Message config);

        object Create(Plugin.INative.Message config);

        object GetFiles(Plugin.INative.Message config);

        object Delete(Plugin.INative.Message config);
    }
}
