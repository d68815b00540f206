/*
 * Position parameters that build on the relative shape names: horizontal and vertical alignment
 * and whether a minimum size is reserved.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IPositionParameters : IRelativeShapeParameters, IParameters
    {
        HorizontalAlignmentKind HorizontalAlignment { get; }
        VerticalAlignmentKind VerticalAlignment { get; }
        bool IsMinimumSizeReserved { get; }
    }
}
