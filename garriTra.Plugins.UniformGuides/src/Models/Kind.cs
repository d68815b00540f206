/*
 * Declares a two-member enum; System comes first, so it is the default, zero.
 */
namespace garriTra.Plugins.UniformGuides.Models
{
    public enum Kind { System, Custom }
}
