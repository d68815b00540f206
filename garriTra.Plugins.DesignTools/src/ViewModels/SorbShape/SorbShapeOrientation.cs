/*
 * Selects which of the four layout strategies SortShapes applies.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public enum SorbShapeOrientation
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
