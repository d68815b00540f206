/*
 * Two kinds, System and Custom, valued 0 and 1 by default.
 */
namespace garriTra.Plugins.UniformGuides.Models
{
    public enum Kind
    {
        System,
        Custom,
    }
}
