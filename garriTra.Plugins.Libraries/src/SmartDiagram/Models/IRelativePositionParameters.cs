/*
 * Offsets of the value shape from the relative shape, given as absolute X and Y, as percentages
 * measured against the relative shape, and as percentages measured against the value shape.
 */
namespace garriTra.Plugins.SmartDiagram.Models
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
