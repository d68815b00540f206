/*
 * Gradient settings for the named shapes: the targeted color kind and an angle.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IGradientParameters : IShapesParameters, IParameters
    {
        ColorFormatKind Type { get; }

        double Angle { get; }
    }
}
