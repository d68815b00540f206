/*
 * Colors a row of PowerPoint shapes like a progress bar from a percentage held in a
 * BindingColorValue. Shapes below the fill point get a solid primary color, and the shape holding
 * the fractional edge gets a two-color hard-edged gradient. The remaining shapes get a solid
 * secondary color. The parameter chooses whether the shape fill or the text fill is colored.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Core;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    public class BindingItemWithColorGroup : BindingItem<BindingItemWithColorGroupParameter>
    {
        #region Constructor
        public BindingItemWithColorGroup() : base()
        {
            Type = BindingItemType.ColorGroup;
            ParentType = BindingGroupType.ColorValue;
        }
        #endregion Constructor
        #region Methods
        /// <inheritdoc/>
        public override void PopulateValue(object value)
        {
            var parameter = BindingParameter;

            // Any value that is not a BindingColorValue leaves the shapes unchanged.
            if (!(value is BindingColorValue obj))
            {
                return;
            }

            var shapesCount = BindingShapes.Count;

            // Converts the percentage into a count of filled shapes. For example, 45 with 4 shapes
            // gives 1.8, so fillMin is 0 and fillMax is 1. Shape 0 is solid primary, shape 1 is
            // split at 0.8, and shapes 2 and 3 are secondary. A whole result such as 2.0 makes
            // fillMin equal fillMax, so no shape is split.
            var fillValue = obj.Value.Value / 100d * shapesCount;

            var fillMin = ((int)Math.Floor(fillValue)) - 1;
            var fillMax = ((int)Math.Ceiling(fillValue)) - 1;

            var primaryColor = obj.PrimaryColor.Value;

            var secondaryColor = obj.SecondaryColor.Value;

            var angle = parameter.Angle;

            #region 小于下限的颜色

            for (var i = 0; i < fillMin + 1; i++)
            {
                // A null fill means this color type has no fill to set, and the shape is skipped.
                dynamic o = GetColorFill(BindingShapes[i], parameter);

                if (o == null)
                {
                    continue;
                }

                primaryColor?.ApplyTo(o.ForeColor);
                o.Solid();
                // Frees the COM fill wrapper for each shape right after use.
                Marshal.ReleaseComObject(o);
            }
            #endregion
            for (var i = fillMin + 1; i <= fillMax; i++)
            {
                dynamic o = GetColorFill(BindingShapes[i], parameter);

                if (o == null)
                {
                    continue;
                }

                // The fractional part of fillValue is the position of the color edge inside this
                // shape.
                var subFillValue = fillValue - fillMax;

                primaryColor?.ApplyTo(o.ForeColor);

                secondaryColor?.ApplyTo(o.BackColor);

                o.OneColorGradient(MsoGradientStyle.msoGradientVertical, 1, 1);

                o.GradientAngle = (float)angle;

                // Two stops only 0.001 apart make a sharp change from primary to secondary instead
                // of a soft blend.
                o.GradientStops.Insert(0, (float)subFillValue);

                o.GradientStops.Insert(0, (float)(subFillValue + 0.001));

                primaryColor?.ApplyTo(o.GradientStops[1].Color);

                primaryColor?.ApplyTo(o.GradientStops[1].Color);

                secondaryColor?.ApplyTo(o.GradientStops[2].Color);

                primaryColor?.ApplyTo(o.GradientStops[3].Color);

                secondaryColor?.ApplyTo(o.GradientStops[4].Color);

                Marshal.ReleaseComObject(o);
            }

            for (var i = fillMax + 1; i < shapesCount; i++)
            {
                dynamic o = GetColorFill(BindingShapes[i], parameter);

                if (o == null)
                {
                    continue;
                }

                secondaryColor?.ApplyTo(o.ForeColor);
                o.Solid();
                Marshal.ReleaseComObject(o);
            }
        }

        private static dynamic GetColorFill(Microsoft.Office.Interop.PowerPoint.Shape shape, BindingItemWithColorGroupParameter parameter)
        {
            switch (parameter.Type)
            {
                case BindingColorType.Fill:
                    return shape.Fill;
                case BindingColorType.Line:
                    // Line coloring returns null, so the loops skip every shape.
                    return null;
                case BindingColorType.Text:
                    return shape.TextFrame2.TextRange.Font.Fill;
                default:
                    return null;
            }
        }
        #endregion

    }

}
