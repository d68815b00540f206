/*
 * File operations; each takes a Plugin.INative.Message and returns its result as an untyped
 * object.
 */
namespace garriTra.Models
{
    public interface INativeFile
    {
        object Exists(Plugin.INative.Message config);

        object Write(Plugin.INative.Message config);

        object Read(Plugin.INative.Message config);

        object Delete(Plugin.INative.Message config);
    }
}
