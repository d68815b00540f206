/*
 * Abstract base storing two shape names, the value shape and the reference shape, both fixed at
 * construction and read-only afterwards; derived parameter types such as PositionParameters pass
 * them through.
 */
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public abstract class RelativeShapeParameters : IRelativeShapeParameters
    {
        private readonly string _valueShapeName;
        public string ValueShapeName => _valueShapeName;

        private readonly string _relativeShapeName;
        public string RelativeShapeName => _relativeShapeName;
        protected RelativeShapeParameters(string valueShapeName, string relativeShapeName)
        {
            _valueShapeName = valueShapeName;
            _relativeShapeName = relativeShapeName;
        }

    }
}
