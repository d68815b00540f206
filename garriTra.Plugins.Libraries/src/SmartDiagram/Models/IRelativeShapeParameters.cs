/*
 * Base for parameters that name a value shape and a relative shape.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IRelativeShapeParameters : IParameters
    {
        string ValueShapeName { get; }

        string RelativeShapeName { get; }
    }
}
