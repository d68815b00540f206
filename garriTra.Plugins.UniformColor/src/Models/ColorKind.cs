/*
 * Defines two enums: ColorKind with five members and OfficeThemeKind with three.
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

    public enum OfficeThemeKind
    {
        Base,
        Accent,
        Hyperlink
    }
}
