/*
 * Four measurement units: points, millimeters, or percent of shape or slide.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum Unit
    {
        Point,
        Millimeter,
        ShapePercent,
        SlidePercent
    }
}
