/*
 * Saves or reads settings described by a message, returning untyped objects.
 */
namespace garriTra.Models
{
    public interface INativeSettings
    {
        object Save(Plugin.INative.Message config);

        object Get(Plugin.INative.Message config);
    }
}
