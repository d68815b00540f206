/*
 * Shows a file dialog configured by a message and returns an untyped object.
 */
namespace garriTra.Models
{
    public interface INativeFileDialog
    {
        object Show(Plugin.INative.Message config);
    }
}
