/*
 * Defines four units of measure; Point comes first, so it is zero and the default.
 */
namespace garriTra.Plugins.CircularLayout.Models
{
    public enum Unit
    {
        Point,
        Millimetre,
        ShapePercent,
        SlidePercent
    }
}
