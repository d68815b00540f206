/*
 * Tweens a shape's glow between a start shape and an end shape using three items: color, radius
 * and transparency. Each numeric item reads its Glow property from both shapes into StartValue and
 * EndValue in SetTweenShape. Apply then writes GetTweenValue(index) back to the same property of
 * the target shape. The color item only names Glow.Color as the color format to work on, and
 * GetIsEnabled decides whether the group applies to a pair of shapes.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class GlowTweenGroup : TweenGroup
    {
        public GlowTweenGroup() : base(GroupType.Glow)
        {
            // Children keeps the items in this order, and being observable it raises change
            // notifications if items are added or removed later.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Color(),
                new Size(),
                new Transparency()
            });
        }

        public class Color : TweenItemWithColor
        {
            /// <inheritdoc />
            public Color() : base(PropertyType.GlowColor)
            {
            }

            /// <inheritdoc />
            protected override object GetColorFormat(Shape shape)
            {
                // Returns the glow's color format object rather than a color value, so whatever
                // uses it works on the live Glow.Color of the given shape.
                return shape.Glow.Color;
            }
        }

        public class Size : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Size() : base(PropertyType.GlowSize)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Size is read from Glow.Radius, the same property Apply writes, so the start, end
                // and written values share one unit.
                StartValue = startShape.Glow.Radius;
                EndValue = endShape.Glow.Radius;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                // Only Glow.Radius of the given shape is assigned for the step given by index; the
                // ref parameter is never replaced.
                shape.Glow.Radius = GetTweenValue(index);
            }
        }

        public class Transparency : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Transparency() : base(PropertyType.GlowTransparency)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                StartValue = startShape.Glow.Transparency;
                EndValue = endShape.Glow.Transparency;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Glow.Transparency = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Both shapes need a non-null Glow object; any exception from reading Glow on
                // either shape yields false instead of propagating.
                return startShape.Glow != null && endShape.Glow != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
