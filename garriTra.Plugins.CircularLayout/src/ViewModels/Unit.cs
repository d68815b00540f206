/*
 * Enumerates the units a value can be expressed in: points, millimetres, or a percentage relative
 * to a shape or the slide.
 */
namespace garriTra.Plugins.CircularLayout.ViewModels
{
    public enum Unit
    {
        Point,
        Millimetre,
        ShapePercent,
        SlidePercent
    }
}
