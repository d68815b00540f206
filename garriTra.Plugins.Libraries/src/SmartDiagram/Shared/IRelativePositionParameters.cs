/*
 * Relative position parameters: a plain offset on each axis, plus offsets given as percentages of
 * the relative shape and of the value shape.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IRelativePositionParameters : IRelativeShapeParameters, IParameters
    {
        double OffsetX { get; }
        double OffsetY { get; }
        double OffsetXPercentByRelativeShape { get; }
        double OffsetYPercentByRelativeShape { get; }
        double OffsetXPercentByValueShape { get; }
        double OffsetYPercentByValueShape { get; }
    }
}
