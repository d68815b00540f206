/*
 * Adds an adjustment Index and a StartValue–EndValue range to the inherited list of shape names.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IAdjustmentParameters : IShapesParameters, IParameters
    {
        int Index { get; }

        double StartValue { get; }

        double EndValue { get; }
    }
}
