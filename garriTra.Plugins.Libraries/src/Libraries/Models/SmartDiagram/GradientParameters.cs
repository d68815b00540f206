/*
 * Immutable gradient settings: the named shapes, a color kind and an angle that GradientBinding
 * assigns to the gradient of the shape straddling the split point.
 */
using System.Collections.Generic;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class GradientParameters : ShapesParameters, IGradientParameters
    {
        private readonly ColorFormatKind _type;
        public ColorFormatKind Type => _type;

        private readonly double _angle;
        public double Angle => _angle;

        public GradientParameters(List<string> shapeNames, ColorFormatKind type, double angle) : base(shapeNames)
        {
            _type = type;
            _angle = angle;
        }
    }
}
