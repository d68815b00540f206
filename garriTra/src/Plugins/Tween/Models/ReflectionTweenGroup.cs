
/*
 * Models a shape's reflection as a tween group of four items: transparency, size, distance and
 * blur. The constructor creates the items. GetIsEnabled accepts a start and end shape pair only
 * when both carry a reflection of some type. Each item records a start value and an end value from
 * the two shapes in SetTweenShape. Its Apply writes the GetTweenValue result for an index into the
 * matching Reflection property of a target shape. The nested item classes are private, so outside
 * code reaches them only through Children as ITweenItem.
 */
using System;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class ReflectionTweenGroup : TweenGroup
    {
        #region Methods

        public ReflectionTweenGroup() : base(GroupType.Reflection)
        {
            // Children are listed in this order: transparency, size, distance, blur. Each group
            // gets its own instances.
            this.Children = new ObservableCollection<ITweenItem>(new System.Collections.Generic.List<ITweenItem>()
            {
                new ReflectionTransparency(),
                new Size(),
                new ReflectionDistance(),
                new Blur()
            });
        }

        protected override bool GetIsEnabled(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
        {
            try
            {
                // Both shapes need a reflection Type other than msoReflectionTypeNone. If either
                // has none, or reading Reflection throws, the group is disabled.
                return startShape.Reflection.Type != Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeNone
                    && endShape.Reflection.Type != Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeNone;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Prefixed with Reflection, unlike the glow and line items, but it behaves the same: it
        /// captures Reflection.Transparency from both shapes and writes it back per index.
        /// </summary>
        private class ReflectionTransparency : TweenItemWithNumber
        {
            #region Methods

            public ReflectionTransparency() : base(PropertyType.ReflectionTransparency)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Example: a start transparency of 0.5 and an end of 0 give StartValue 0.5 and
                // EndValue 0.
                StartValue = startShape.Reflection.Transparency;
                EndValue = endShape.Reflection.Transparency;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.Reflection.Transparency = GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// Tweens Reflection.Size. The class is private, so it does not clash with the public Size
        /// classes in the other groups.
        /// </summary>
        private class Size : TweenItemWithNumber
        {
            #region Methods

            public Size() : base(PropertyType.ReflectionSize)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // The size is read from each shape's reflection without checking whether that
                // reflection is enabled; GetIsEnabled is the only shown guard.
                StartValue = startShape.Reflection.Size;
                EndValue = endShape.Reflection.Size;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.Reflection.Size = GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The class is named for distance, but it reads and writes Reflection.Offset.
        /// </summary>
        private class ReflectionDistance : TweenItemWithNumber
        {
            #region Methods

            public ReflectionDistance() : base(PropertyType.ReflectionDistance)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Example: an offset of 0 on the start shape and 6 on the end shape give
                // StartValue 0 and EndValue 6.
                StartValue = startShape.Reflection.Offset;
                EndValue = endShape.Reflection.Offset;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                // Only the offset of the target's reflection is set; size, blur and transparency
                // are left to their own items.
                shape.Reflection.Offset = GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// Tweens the blur of the reflection. The pattern matches the other items, so adding a new
        /// reflection property means copying this class and listing it in the constructor.
        /// </summary>
        private class Blur : TweenItemWithNumber
        {
            #region Methods

            public Blur() : base(PropertyType.ReflectionBlur)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Start and end blur are read from the two shapes' reflections and kept until the
                // next SetTweenShape call replaces them.
                StartValue = startShape.Reflection.Blur;
                EndValue = endShape.Reflection.Blur;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                // Writes the blur for this index onto the target shape; the ref parameter is never
                // reassigned.
                shape.Reflection.Blur = GetTweenValue(index);
            }

            #endregion
        }

        #endregion
    }
}
