/*
 * Tweens a shape's 3-D rotation around X, Y and Z between a start shape and an end shape. Each
 * axis is its own numeric item: SetTweenShape copies ThreeD.RotationX, RotationY or RotationZ from
 * both shapes into StartValue and EndValue. Apply writes GetTweenValue(index) to the same property
 * on the target. The group is enabled only when the 3-D format is visible on both shapes, and any
 * exception during that check disables it.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDRotationTweenGroup : TweenGroup
    {
        public ThreeDRotationTweenGroup() : base(GroupType.ThreeDRotation)
        {
            // The axes are listed X, Y, Z and kept in that order in Children.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new RotationX(),
                new RotationY(),
                new RotationZ()
            });
        }

        public class RotationX : TweenItemWithNumber
        {
            /// <inheritdoc />
            public RotationX() : base(PropertyType.ThreeDRotationX)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Each axis is read and written independently, so a change on one axis leaves the
                // others with equal start and end values. For example, start (0, 0, 0) and end (0,
                // 45, 0) gives RotationY endpoints of 0 and 45 and identical endpoints for X and
                // Z.
                StartValue = startShape.ThreeD.RotationX;
                EndValue = endShape.ThreeD.RotationX;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                // Only RotationX of the given shape is changed; the ref parameter is never
                // replaced.
                shape.ThreeD.RotationX = GetTweenValue(index);
            }
        }

        public class RotationY : TweenItemWithNumber
        {
            /// <inheritdoc />
            public RotationY() : base(PropertyType.ThreeDRotationY)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // RotationY is captured from both shapes exactly like RotationX, with no
                // dependence on the other axes.
                StartValue = startShape.ThreeD.RotationY;
                EndValue = endShape.ThreeD.RotationY;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.RotationY = GetTweenValue(index);
            }
        }

        public class RotationZ : TweenItemWithNumber
        {
            /// <inheritdoc />
            public RotationZ() : base(PropertyType.ThreeDRotationZ)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // RotationZ follows the same pattern, reading ThreeD.RotationZ from the start and
                // end shapes.
                StartValue = startShape.ThreeD.RotationZ;
                EndValue = endShape.ThreeD.RotationZ;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.RotationZ = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // ThreeD.Visible has to be msoTrue on both shapes; msoFalse or mixed on either one
                // disables all three axes.
                return startShape.ThreeD.Visible == Microsoft.Office.Core.MsoTriState.msoTrue
                    && endShape.ThreeD.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch (System.Exception)
            {
                // Any exception while reading ThreeD yields false instead of propagating.
                return false;
            }
        }
    }
}
