/*
 * Holds read-only settings for a group of named shapes: an index plus a start and an end value,
 * all fixed at construction, with the names copied by the ShapesParameters base constructor.
 */
using System.Collections.Generic;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class AdjustmentParameters : ShapesParameters, IAdjustmentParameters
    {
        private readonly int _index;
        public int Index => _index;

        private readonly double _startValue;
        public double StartValue => _startValue;

        private readonly double _endValue;
        public double EndValue => _endValue;

        public AdjustmentParameters(List<string> shapeNames, int index, double startValue, double endValue) : base(shapeNames)
        {
            _index = index;
            _startValue = startValue;
            _endValue = endValue;
        }

    }
}
