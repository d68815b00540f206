/*
 * Tweens a shape's fill through a color item and a transparency item, each reading start and end
 * values from two shapes. The group counts as enabled only when both shapes' fills are visible.
 * The color item only supplies which color format to read, the fill's foreground color, and leaves
 * the tweening to its base class. The transparency item captures both Fill.Transparency values and
 * writes the value for each index back to Fill.Transparency.
 */
using garriTra.Plugins.Tween.Properties;
using garriTra.Plugins.Tween.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Tween.Models
{
    // 填充补间组
    public class FillTweenGroup : TweenGroup
    {
        public FillTweenGroup() : base(GroupType.Fill)
        {
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>
            {
                new Color(),
                new Transparency()
            });
        }

        /// <summary>
        /// Both shapes are read without a null check, and any Visible state other than msoTrue on
        /// either shape, including mixed, disables the group.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            var hasStartShapeFill = startShape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;
            var hasEndShapeFill = endShape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;

            return hasStartShapeFill && hasEndShapeFill;
        }

        public class Color : TweenItemWithColor
        {
            public Color() : base(PropertyType.FillColor)
            {
            }

            /// <summary>
            /// The fill's ForeColor, returned as object, is the color format the base class reads
            /// for this item.
            /// </summary>
            protected override object GetColorFormat(Shape shape)
            {
                return shape.Fill.ForeColor;
            }
        }

        public class Transparency : TweenItemWithNumber
        {
            public Transparency() : base(PropertyType.FillTransparency)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Both shapes must be non-null, and each missing one gets its own resource
                // message.
                if (startShape == null)
                {
                    throw new System.NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_11);
                }

                if (endShape == null)
                {
                    throw new System.NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_12);
                }

                StartValue = startShape.Fill.Transparency;
                EndValue = endShape.Fill.Transparency;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.Fill.Transparency = GetTweenValue(index);
            }
        }
    }
}
