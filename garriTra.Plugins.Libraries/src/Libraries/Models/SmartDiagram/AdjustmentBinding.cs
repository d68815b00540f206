/*
 * Drives one adjustment handle of every listed shape from a value property, by linear
 * interpolation between the parameters' start and end values.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class AdjustmentBinding : ShapesBinding<IValueProperty, IAdjustmentParameters>, IAdjustmentBinding
    {
        public AdjustmentBinding(AdjustmentParameters parameters, ValueProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            var parameters = Parameters;
            var percentValue = ((ValueProperty)Property).PercentValue();
            // A zero percent becomes 0.001, so the result sits just past StartValue. For example,
            // StartValue 10 and EndValue 20 give 10.01 instead of 10.
            percentValue = percentValue.Equals(0) ? 0.001 : percentValue;
            var value = parameters.StartValue + (parameters.EndValue - parameters.StartValue) * percentValue;

            var index = parameters.Index;

            foreach (var shape in shapes)
            {
                var count = shape.Adjustments.Count;
                // Adjustments are indexed from 1. Shapes with no adjustments or with fewer than
                // Index are skipped, and an Index of 0 or below touches no shape.
                if (count <= 0 || index <= 0 || index > count) { continue; }
                shape.Adjustments[index] = (float)value;
            }
        }
    }
}
