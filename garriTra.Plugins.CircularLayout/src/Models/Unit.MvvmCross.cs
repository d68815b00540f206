/*
 * Declares four unit kinds, numbered zero to three in listed order, so an unassigned Unit holds
 * Point.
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
