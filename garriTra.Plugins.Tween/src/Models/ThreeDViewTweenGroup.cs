/*
 * Tweens three 3-D view settings of a shape between a start shape and an end shape: Z, light angle
 * and field of view. Each is a numeric item whose SetTweenShape copies one ThreeD property from
 * both shapes into StartValue and EndValue. Its Apply writes GetTweenValue(index) to that property
 * on the target shape. Enabling uses the same ThreeD.Visible test as the 3-D rotation group, so
 * both groups switch on and off together for a given pair.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDViewTweenGroup : TweenGroup
    {
        public ThreeDViewTweenGroup() : base(GroupType.ThreeDView)
        {
            // The order in Children is Z, LightAngle, FieldOfView.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Z(),
                new LightAngle(),
                new FieldOfView()
            });
        }

        public class Z : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Z() : base(PropertyType.ThreeDZ)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Z is read as-is from ThreeD.Z of both shapes and written back to the same
                // property, so no conversion happens here.
                StartValue = startShape.ThreeD.Z;
                EndValue = endShape.ThreeD.Z;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.Z = GetTweenValue(index);
            }
        }

        public class LightAngle : TweenItemWithNumber
        {
            /// <inheritdoc />
            public LightAngle() : base(PropertyType.ThreeDLightAngle)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // The raw ThreeD.LightAngle values of both shapes are stored without any
                // adjustment.
                StartValue = startShape.ThreeD.LightAngle;
                EndValue = endShape.ThreeD.LightAngle;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.LightAngle = GetTweenValue(index);
            }
        }

        public class FieldOfView : TweenItemWithNumber
        {
            /// <inheritdoc />
            public FieldOfView() : base(PropertyType.ThreeDFieldOfView)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // FieldOfView is copied from both shapes into the start and end values in the same
                // way.
                StartValue = startShape.ThreeD.FieldOfView;
                EndValue = endShape.ThreeD.FieldOfView;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.FieldOfView = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Both shapes need a visible 3-D format; msoFalse or mixed on either one disables
                // all three items.
                return startShape.ThreeD.Visible == Microsoft.Office.Core.MsoTriState.msoTrue
                    && endShape.ThreeD.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch (System.Exception)
            {
                // Exceptions from reading ThreeD are treated as the format not being visible.
                return false;
            }
        }
    }
}
