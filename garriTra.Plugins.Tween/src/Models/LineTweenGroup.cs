/*
 * Tweens a shape's outline between a start shape and an end shape: line weight, fore color and
 * transparency. Each numeric item reads its Line property from both shapes into StartValue and
 * EndValue in SetTweenShape. Apply assigns GetTweenValue(index) to the same property of the target
 * shape. The color item only supplies Line.ForeColor. The group counts as enabled only when both
 * shapes show a line.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class LineTweenGroup : TweenGroup
    {
        public LineTweenGroup() : base(GroupType.Line)
        {
            // Children follows this list order: weight first, then color, then transparency.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Weight(),
                new Color(),
                new Transparency()
            });
        }

        public class Weight : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Weight() : base(PropertyType.LineWeight)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Weight is read from both shapes' Line, so the start and end values use the same
                // unit that Apply writes back.
                StartValue = startShape.Line.Weight;
                EndValue = endShape.Line.Weight;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Line.Weight = GetTweenValue(index);
            }
        }

        public class Color : TweenItemWithColor
        {
            /// <inheritdoc />
            public Color() : base(PropertyType.LineColor)
            {
            }

            /// <inheritdoc />
            protected override object GetColorFormat(Shape shape)
            {
                // ForeColor is the line's own color format, returned as object rather than as a
                // converted color value.
                return shape.Line.ForeColor;
            }
        }

        public class Transparency : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Transparency() : base(PropertyType.LineTransparency)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Transparency is taken from the outline, not from the shape's fill.
                StartValue = startShape.Line.Transparency;
                EndValue = endShape.Line.Transparency;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Line.Transparency = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Visible must be exactly msoTrue on both sides. For example, a start shape with a
                // visible outline and an end shape without one gives false, so none of the three
                // items is tweened.
                return startShape.Line.Visible == MsoTriState.msoTrue
                    && endShape.Line.Visible == MsoTriState.msoTrue;
            }
            catch (System.Exception)
            {
                // Any exception while reading Line on either shape is treated as the shape having
                // no line.
                return false;
            }
        }
    }
}
