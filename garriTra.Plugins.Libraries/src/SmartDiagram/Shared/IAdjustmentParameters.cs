/*
 * Parameters for an adjustment binding: the shapes it targets, an adjustment index, and a start
 * and an end value.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IAdjustmentParameters : IShapesParameters, IParameters
    {
        int Index { get; }
        double StartValue { get; }
        double EndValue { get; }
    }
}
