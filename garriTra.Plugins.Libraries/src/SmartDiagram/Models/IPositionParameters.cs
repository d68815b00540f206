/*
 * Places the value shape against the relative shape using horizontal and vertical alignment, plus
 * a flag for reserving minimum size.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IPositionParameters : IRelativeShapeParameters, IParameters
    {
        HorizontalAlignmentKind HorizontalAlignment { get; }

        VerticalAlignmentKind VerticalAlignment { get; }

        bool IsMinimumSizeReserved { get; }
    }
}
