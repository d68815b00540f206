/*
 * Splits a row of shapes at a point set by a value property: shapes before it get a solid primary
 * fill, shapes after it a solid secondary fill, and the shape straddling it a two-color gradient.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;
using garriTra.Models.OfficeColor;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class GradientBinding : ShapesBinding<IValueProperty, IGradientParameters>, IGradientBinding
    {
        private readonly IColorProperty _primaryColorProperty;
        public IColorProperty PrimaryColorProperty => _primaryColorProperty;
        private readonly IColorProperty _secondaryColorProperty;
        public IColorProperty SecondaryColorProperty => _secondaryColorProperty;


        public override void ApplyShapes(List<Shape> shapes)
        {
            var parameters = this.Parameters;
            var nColor = this.PrimaryColorProperty.Value;
            var mColor = this.SecondaryColorProperty.Value;

            // Missing either color or the parameters leaves every fill as it is.
            if (nColor == null || mColor == null || parameters == null) return;

            int count = shapes.Count;
            // Four shapes at 0.575 give position 2.3, floor 1 and ceiling 2: shapes 0 and 1 go
            // primary, shape 2 splits at 0.3, shape 3 goes secondary.
            var position = ((ValueProperty)this.Property).PercentValue() * count;
            var floor = (int)System.Math.Floor(position) - 1;
            var ceiling = (int)System.Math.Ceiling(position) - 1;
            var angle = parameters.Angle;

            for (int i = 0; i <= floor; i++)
            {
                GradientBinding.Reset(shapes[i], nColor);
            }

            // Runs once for a fractional position and not at all for a whole one, where floor
            // equals ceiling and every shape is solid.
            for (int i = floor + 1; i <= ceiling; i++)
            {
                var fill = shapes[i].Fill;
                var percent = position - ceiling;

                nColor.ApplyTo(fill.ForeColor);
                mColor.ApplyTo(fill.BackColor);
                fill.OneColorGradient(MsoGradientStyle.msoGradientVertical, 1, 1);
                fill.GradientAngle = (float)angle;
                fill.GradientStops.Insert(0, (float)percent, 0, -1);
                fill.GradientStops.Insert(0, (float)(percent + 0.001), 0, -1);

                nColor.ApplyTo(fill.GradientStops[1].Color);
                nColor.ApplyTo(fill.GradientStops[1].Color);
                mColor.ApplyTo(fill.GradientStops[2].Color);
                nColor.ApplyTo(fill.GradientStops[3].Color);
                mColor.ApplyTo(fill.GradientStops[4].Color);
            }

            for (int i = ceiling + 1; i < count; i++)
            {
                GradientBinding.Reset(shapes[i], mColor);
            }
        }

        /// <summary>
        /// Applies the color when one is given, then makes the fill solid, replacing any gradient
        /// set by an earlier split.
        /// </summary>
        internal static void Reset(Shape shape, OfficeColor color)
        {
            color?.ApplyTo(shape.Fill.ForeColor);
            shape.Fill.Solid();
        }
    }
}
