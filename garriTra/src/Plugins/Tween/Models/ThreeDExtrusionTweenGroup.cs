/*
 * Tweens a shape's 3-D extrusion between a start shape and an end shape. One item interpolates the
 * numeric depth and one supplies the extrusion ColorFormat to TweenItemWithColor. Both are active
 * only when both shapes have visible 3-D formatting. Depth values come from SetTweenShape, and
 * Apply writes GetTweenValue's result for a step index onto a target shape.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDExtrusionTweenGroup : TweenGroup
    {
        public ThreeDExtrusionTweenGroup() : base(GroupType.ThreeDExtrusion)
        {
            // Children holds depth first and then colour, the reverse of the contour group's
            // order.
            Children = new System.Collections.ObjectModel.ObservableCollection<ITweenItem>(
                new List<ITweenItem>()
                {
                    new ExtrusionDepth()
                    ,new ExtrusionColor()
                });
        }

        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            bool result;
            try
            {
                // Any exception while reading ThreeD, such as from a null shape, is caught below
                // and makes the result false.
                result = startShape.ThreeD.Visible == MsoTriState.msoTrue
                    && endShape.ThreeD.Visible == MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public class ExtrusionDepth : TweenItemWithNumber
        {
            public ExtrusionDepth() : base(PropertyType.ThreeDExtrusionDepth)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException("start shape");
                }
                if (endShape == null)
                {
                    throw new NullReferenceException("end shape");
                }
                // The depth item reads ThreeD.Depth, the extrusion depth, after checking both
                // shapes for null.
                StartValue = (float)startShape.ThreeD.Depth;
                EndValue = (float)endShape.ThreeD.Depth;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.Depth  = GetTweenValue(index);
            }
        }

        public class ExtrusionColor : TweenItemWithColor
        {
            public ExtrusionColor() : base(PropertyType.ThreeDExtrusionColor)
            {
            }

            /// <summary>
            /// Returns the extrusion's ColorFormat object rather than a colour value, so
            /// TweenItemWithColor works on it directly.
            /// </summary>
            protected override object GetColorFormat(Shape shape)
            {
                return shape.ThreeD.ExtrusionColor;
            }
        }
    }
}
