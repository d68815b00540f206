/*
 * Names the value shape and the relative shape that the parameters refer to.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IRelativeShapeParameters : IParameters
    {
        string ValueShapeName { get; }
        string RelativeShapeName { get; }
    }
}
