/*
 * Eleven design tool categories, Alignment through Margin, with default values 0 to 10.
 */
namespace garriTra.Plugins.DesignTools.Models
{
    public enum DesignToolsKind
    {
        Alignment,
        Size,
        Position,
        Selection,
        Vector,
        Clipboard,
        Dock,
        Rotation,
        Split,
        ShapeFormat,
        Margin
    }
}
