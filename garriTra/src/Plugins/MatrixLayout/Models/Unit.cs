/*
 * Four layout units: points, millimeters, or percent of shape or slide.
 */
namespace garriTra.Plugins.MatrixLayout.Models
{
    public enum Unit
    {
        Point,
        Millimeter,
        ShapePercent,
        SlidePercent
    }
}
