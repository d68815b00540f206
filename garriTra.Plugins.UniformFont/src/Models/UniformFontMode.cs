/*
 * Defines three named modes, numbered 0, 1 and 2 by default.
 */
namespace garriTra.Plugins.UniformFont.Models
{
    public enum UniformFontMode
    {
        Theme, Force, Core
    }
}
