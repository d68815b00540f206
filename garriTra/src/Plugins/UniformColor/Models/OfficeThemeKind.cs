/*
 * Three theme kinds, Base, Accent and Hyperlink, valued 0 to 2 by default.
 */
namespace garriTra.Plugins.UniformColor.Models
{
    public enum OfficeThemeKind
    {
        Base,
        Accent,
        Hyperlink
    }
}
