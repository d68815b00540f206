
/*
 * Models a shape's glow as one tween group with three items: glow color, glow radius and glow
 * transparency. The constructor builds the child items, and GetIsEnabled compares a start shape
 * with an end shape to decide whether the group applies. Each numeric item reads a start value and
 * an end value from two shapes in SetTweenShape. Apply then writes whatever GetTweenValue returns
 * for an index back onto a target shape. SetTweenShape is the only shown place that sets
 * StartValue and EndValue.
 */
using System;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class GlowTweenGroup : TweenGroup
    {
        #region Methods

        public GlowTweenGroup() : base(GroupType.Glow)
        {
            // The list order sets the order of Children: color, size, transparency. The items are
            // new instances, so each group holds its own start and end values.
            this.Children = new ObservableCollection<ITweenItem>(new System.Collections.Generic.List<ITweenItem>()
            {
                new Color(),
                new Size(),
                new Transparency()
            });
        }

        protected override bool GetIsEnabled(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
        {
            // Reading Glow goes through PowerPoint interop. Any exception thrown here is swallowed
            // and reported as disabled instead of reaching the caller.
            try
            {
                var start = startShape.Glow;
                var end = endShape.Glow;
                // The group is enabled only when both shapes return a Glow object; a null on
                // either side disables it.
                if (start != null && end != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion

        #region Nested Classes

        public class Color : TweenItemWithColor
        {
            #region Methods

            public Color() : base(PropertyType.GlowColor)
            {
            }

            /// <summary>
            /// The color item does not store numbers here; it hands over the glow's ColorFormat
            /// typed as object, and TweenItemWithColor decides how it is used.
            /// </summary>
            protected override object GetColorFormat(Microsoft.Office.Interop.PowerPoint.Shape shape)
            {
                return shape.Glow.Color;
            }

            #endregion
        }

        public class Size : TweenItemWithNumber
        {
            #region Methods

            public Size() : base(PropertyType.GlowSize)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Example: a start radius of 0 and an end radius of 10 give StartValue 0 and
                // EndValue 10.
                StartValue = startShape.Glow.Radius;
                EndValue = endShape.Glow.Radius;
            }


            /// <summary>
            /// shape is passed by ref, but only its glow radius changes; the reference itself is
            /// never reassigned.
            /// </summary>
            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.Glow.Radius = GetTweenValue(index);
            }

            #endregion
        }

        public class Transparency : TweenItemWithNumber
        {
            #region Methods

            public Transparency() : base(PropertyType.GlowTransparency)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Same capture as Size, but from the glow's Transparency, so the two items stay
                // independent of each other.
                StartValue = startShape.Glow.Transparency;
                EndValue = endShape.Glow.Transparency;
            }

            /// <summary>
            /// Writes the tweened transparency onto the target glow; the item's start and end
            /// values are not changed.
            /// </summary>
            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.Glow.Transparency = GetTweenValue(index);
            }

            #endregion
        }

        #endregion
    }
}
