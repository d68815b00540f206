/*
 * Three enumerations, for a new-shape mode, a matrix orientation and a unit, numbered from zero in
 * declared order.
 */
namespace garriTra.Plugins.MatrixLayout.Models
{
    public enum NewShapeMode
    {
        /// <summary>
        /// Value zero, so an unassigned NewShapeMode field reads as None.
        /// </summary>
        None,
        Copy,
        Move,     
    }

    public enum MatrixOrientation
    {
        Horizontal,
        Vertical
    }

    public enum Unit
    {
        Point,
        Millimeter,
        ShapePercent,
        SlidePercent
    }
}
