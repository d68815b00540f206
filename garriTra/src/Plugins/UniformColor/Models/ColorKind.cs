/*
 * Five color targets: fill, line, text, 3-D and shadow, valued 0 to 4.
 */
namespace garriTra.Plugins.UniformColor.Models
{
    public enum ColorKind
    {
        Fill,

        Line,

        Text,

        ThreeD,

        Shadow
    }
}
