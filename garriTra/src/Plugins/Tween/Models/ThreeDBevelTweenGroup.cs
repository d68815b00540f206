/*
 * Holds four numeric tween items for a PowerPoint shape's top and bottom bevel inset and depth,
 * each moving from a start shape's value to an end shape's value. The group counts as enabled only
 * when both shapes have their 3-D format visible. Each item reads StartValue and EndValue from the
 * two shapes in SetTweenShape. Apply then writes GetTweenValue's result for a step index onto a
 * target shape.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Tween.Models
{
    public class ThreeDBevelTweenGroup : TweenGroup
    {
        public ThreeDBevelTweenGroup() : base(GroupType.ThreeDBevel)
        {
            // The list order fixes the order of Children: top inset, top depth, bottom inset,
            // bottom depth.
            Children = new System.Collections.ObjectModel.ObservableCollection<ITweenItem>(
                new List<ITweenItem>()
                {
                    new BevelTopInset()
                    ,new BevelTopDepth()
                    ,new BevelBottomInset()
                    ,new BevelBottomDepth()
                });
        }

        /// <summary>
        /// True only when both shapes report ThreeD.Visible as msoTrue, so a false or mixed 3-D
        /// state on either shape disables every bevel item.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            bool result;
            // Any exception while reading ThreeD is caught and yields false instead of failing;
            // this includes the NullReferenceException a null shape would raise.
            try
            {
                result = startShape.ThreeD.Visible == MsoTriState.msoTrue
                    && endShape.ThreeD.Visible == MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }



        public class BevelTopInset : TweenItemWithNumber
        {
            public BevelTopInset() : base(PropertyType.ThreeDBevelTopInset)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Both shapes are checked before either is read, so a null end shape throws before
                // StartValue changes.
                if(startShape == null)
                {
                    throw new NullReferenceException("start shape");
                }
                if (endShape == null)
                {
                    throw new NullReferenceException("end shape");
                }
                // The values are stored as float, so a start inset of 6 and an end inset of 12
                // give StartValue 6 and EndValue 12.
                StartValue = (float)startShape.ThreeD.BevelTopInset;
                EndValue = (float)endShape.ThreeD.BevelTopInset;
            }

            /// <summary>
            /// Only BevelTopInset on the passed shape is set, so the other bevel values stay under
            /// their own items.
            /// </summary>
            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.BevelTopInset = GetTweenValue(index);
            }
        }

        public class BevelTopDepth : TweenItemWithNumber
        {
            public BevelTopDepth() : base(PropertyType.ThreeDBevelTopDepth)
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
                // Top depth is read separately from top inset, so the two tween independently.
                StartValue = (float)startShape.ThreeD.BevelTopDepth;
                EndValue = (float)endShape.ThreeD.BevelTopDepth;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.BevelTopDepth = GetTweenValue(index);
            }
        }

        public class BevelBottomInset : TweenItemWithNumber
        {
            public BevelBottomInset() : base(PropertyType.ThreeDBevelBottomInset)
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
                // This is the bottom-bevel counterpart of the top inset item, with the same null
                // checks before reading.
                StartValue = (float)startShape.ThreeD.BevelBottomInset;
                EndValue = (float)endShape.ThreeD.BevelBottomInset;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.ThreeD.BevelBottomInset = GetTweenValue(index);
            }
        }

        public class BevelBottomDepth : TweenItemWithNumber
        {
            public BevelBottomDepth() : base(PropertyType.ThreeDBevelBottomDepth)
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
                StartValue = (float)startShape.ThreeD.BevelBottomDepth;
                EndValue = (float)endShape.ThreeD.BevelBottomDepth;
            }

            public override void Apply(ref Shape shape, int index)
            {
                // Sets BevelBottomDepth to this index's tween value, leaving the rest of the
                // shape's 3-D format untouched.
                shape.ThreeD.BevelBottomDepth = GetTweenValue(index);
            }
        }
    }
}
