/*
 * Declares the view-model enumerations for matrix orientation, new-shape mode and unit, each
 * numbered by default from zero.
 */
using System.Runtime.CompilerServices;

namespace garriTra.Plugins.MatrixLayout.ViewModels
{
    public enum MatrixOrientation
    {
        Horizontal,
        Vertical
    }

    public enum NewShapeMode
    {
        None,
        Copy,
        Move
    }

    public enum Unit
    {
        Point,
        Millimetre,
        ShapePercent,
        SlidePercent
    }
}
