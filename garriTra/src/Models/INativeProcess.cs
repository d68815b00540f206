/*
 * Starts or kills a process as a message describes, returning untyped objects.
 */
namespace garriTra.Models
{
    public interface INativeProcess
    {
        object Start(Plugin.INative.Message config);

        object Kill(Plugin.INative.Message config);
    }
}
