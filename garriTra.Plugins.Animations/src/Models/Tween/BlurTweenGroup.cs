/*
 * Interpolates the soft-edge radius between a start shape and an end shape, using start plus index
 * times a per-frame step. The group is enabled only when both shapes have a soft-edge type other
 * than none.
 */
using System.Collections.Generic;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 模糊补间组
    /// </summary>
    public class BlurTweenGroup : TweenGroup
    {
        /// <summary>
        /// 模糊大小
        /// </summary>
        private class Size : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.SoftEdge.Radius;
                EndValue = endShape.SoftEdge.Radius;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // A radius going from 2 to 10 over 4 frames has a step of 2, so index 2 writes 6.
                shape.SoftEdge.Radius = StartValue + index * StepValue;
            }
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public BlurTweenGroup()
        {
            Name = Resources.Tween_Blur;
            Index = 7;
            TweenItems = new List<ITweenItem>
            {
                new Size
                {
                    Name = Resources.Tween_Size,
                    IsChecked = true,
                    Index = 0
                }
            };
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // The try also covers the IsEnabled setter, which loads the item from both shapes. A
            // failure while reading the radii therefore leaves the group disabled instead of
            // propagating.
            try
            {
                // EndShape is the property the base call just stored, so it refers to the same
                // shape as endShape.
                if (startShape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone
                    && EndShape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone)
                {
                    IsEnabled = true;
                }
                else
                {
                    IsEnabled = false;
                }
            }
            catch (System.Exception)
            {
                IsEnabled = false;
            }
        }
    }
}
