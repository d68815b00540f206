/*
 * Gradient parameters for shapes: the colored part and an angle.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IGradientParameters : IShapesParameters, IParameters
    {
        ColorFormatKind Type { get; }
        double Angle { get; }
    }
}
