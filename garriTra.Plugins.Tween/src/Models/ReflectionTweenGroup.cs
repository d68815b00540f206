/*
 * Tweens a shape's reflection effect between two shapes using four numeric items: transparency,
 * size, distance and blur. The items are private nested classes, so outside code reaches them only
 * through the Children collection built in the constructor. For each item, SetTweenShape copies
 * one Reflection property from the first shape into StartValue and from the second into EndValue.
 * Apply writes GetTweenValue(index) to that property on the target shape. GetIsEnabled turns the
 * group on only when both shapes have a reflection type other than none.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class ReflectionTweenGroup : TweenGroup
    {
        public ReflectionTweenGroup() : base(GroupType.Reflection)
        {
            // The order in Children is transparency, size, distance, blur.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new ReflectionTransparency(),
                new ReflectionSize(),
                new ReflectionDistance(),
                new ReflectionBlur()
            });
        }

        private class ReflectionTransparency : TweenItemWithNumber
        {
            /// <inheritdoc />
            public ReflectionTransparency() : base(PropertyType.ReflectionTransparency)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape a, Shape b)
            {
                // Parameter a is the start shape and b the end shape, matching the startShape and
                // endShape order used by the other groups.
                StartValue = a.Reflection.Transparency;
                EndValue = b.Reflection.Transparency;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Reflection.Transparency = GetTweenValue(index);
            }
        }

        private class ReflectionSize : TweenItemWithNumber
        {
            /// <inheritdoc />
            public ReflectionSize() : base(PropertyType.ReflectionSize)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape a, Shape b)
            {
                // Size is read from both shapes' Reflection.Size and written back to the same
                // property, so no unit conversion takes place.
                StartValue = a.Reflection.Size;
                EndValue = b.Reflection.Size;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Reflection.Size = GetTweenValue(index);
            }
        }

        private class ReflectionDistance : TweenItemWithNumber
        {
            /// <inheritdoc />
            public ReflectionDistance() : base(PropertyType.ReflectionDistance)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape a, Shape b)
            {
                // Distance is stored in Reflection.Offset; the item name and the property name
                // differ, but SetTweenShape and Apply both use Offset.
                StartValue = a.Reflection.Offset;
                EndValue = b.Reflection.Offset;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Reflection.Offset = GetTweenValue(index);
            }
        }

        private class ReflectionBlur : TweenItemWithNumber
        {
            /// <inheritdoc />
            public ReflectionBlur() : base(PropertyType.ReflectionBlur)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape a, Shape b)
            {
                // Blur follows the same pattern: both endpoints are captured here and Apply writes
                // Reflection.Blur.
                StartValue = a.Reflection.Blur;
                EndValue = b.Reflection.Blur;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                shape.Reflection.Blur = GetTweenValue(index);
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Type is compared only against msoReflectionTypeNone, so any other reflection
                // type counts as present, and both shapes need one.
                return startShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone
                    && endShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone;
            }
            catch (Exception)
            {
                // An exception while reading Reflection on either shape disables the group rather
                // than propagating.
                return false;
            }
        }
    }
}
