/*
 * Tweens a shape's shadow between a start shape and an end shape using six items: color,
 * transparency, size, blur, and horizontal and vertical offset. The color item only names
 * Shadow.ForeColor as the color format to work on. Each of the five numeric items reads one Shadow
 * property from both shapes into StartValue and EndValue in SetTweenShape. Apply assigns
 * GetTweenValue(index) to the same property of the target shape. The group is enabled only when
 * both shapes have a visible shadow, and any failure in that check counts as disabled.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class ShadowTweenGroup : TweenGroup
    {
        public ShadowTweenGroup() : base(GroupType.Shadow)
        {
            // The order in Children is color, transparency, size, blur, OffsetX, OffsetY; nothing
            // else in this class depends on the position.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Color(),
                new Transparency(),
                new Size(),
                new Blur(),
                new OffsetX(),
                new OffsetY()
            });
        }

        public class Color : TweenItemWithColor
        {
            /// <inheritdoc />
            public Color() : base(PropertyType.ShadowColor)
            {
            }

            /// <inheritdoc />
            protected override object GetColorFormat(Shape shape)
            {
                // Shadow.ForeColor is the shadow's color format, returned as object rather than as
                // a converted color value.
                return shape.Shadow.ForeColor;
            }
        }

        public class Transparency : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Transparency() : base(PropertyType.ShadowTransparency)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Transparency is read from the shadow itself, separate from the shape's fill or
                // line transparency.
                StartValue = startShape.Shadow.Transparency;
                EndValue = endShape.Shadow.Transparency;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Shadow.Transparency = GetTweenValue(index);
            }
        }

        public class Size : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Size() : base(PropertyType.ShadowSize)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Size is read from Shadow.Size on both shapes and Apply writes the same property,
                // so the tween stays in that property's own unit.
                StartValue = startShape.Shadow.Size;
                EndValue = endShape.Shadow.Size;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Shadow.Size = GetTweenValue(index);
            }
        }

        public class Blur : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Blur() : base(PropertyType.ShadowBlur)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Blur is captured from both shapes here; Apply later assigns Shadow.Blur on the
                // target only.
                StartValue = startShape.Shadow.Blur;
                EndValue = endShape.Shadow.Blur;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Shadow.Blur = GetTweenValue(index);
            }
        }

        public class OffsetX : TweenItemWithNumber
        {
            /// <inheritdoc />
            public OffsetX() : base(PropertyType.ShadowOffsetX)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // The X and Y offsets are separate items, so each axis is tweened on its own. For
                // example, a start offset of (0, 4) and an end offset of (6, 4) changes only
                // OffsetX, while OffsetY gets equal start and end values.
                StartValue = startShape.Shadow.OffsetX;
                EndValue = endShape.Shadow.OffsetX;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Shadow.OffsetX = GetTweenValue(index);
            }
        }

        public class OffsetY : TweenItemWithNumber
        {
            /// <inheritdoc />
            public OffsetY() : base(PropertyType.ShadowOffsetY)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // OffsetY is read the same way as OffsetX, independently of it.
                StartValue = startShape.Shadow.OffsetY;
                EndValue = endShape.Shadow.OffsetY;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Shadow.OffsetY = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Visible must be exactly msoTrue on both shapes; msoFalse or a mixed state on
                // either side disables all six items.
                return startShape.Shadow.Visible == MsoTriState.msoTrue
                    && endShape.Shadow.Visible == MsoTriState.msoTrue;
            }
            catch (System.Exception)
            {
                // Any exception while reading Shadow is reported as the shape having no shadow.
                return false;
            }
        }
    }
}
