/*
 * Gives the temp folder for a message, returned as an untyped object.
 */
namespace garriTra.Models
{
    public interface INativePath
    {
        object GetTempFolder(Plugin.INative.Message config);
    }
}
