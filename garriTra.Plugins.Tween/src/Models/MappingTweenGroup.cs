/*
 * Tweens a shape's reflection effect between a start shape and an end shape. The group switches on
 * only when both shapes have a reflection type other than none. It holds four float items:
 * reflection transparency, size, offset (listed as distance) and blur. Each item captures its
 * property from both shapes in SetTweenShape, divides the difference by the frame count in
 * GenerateStepValue, and writes start plus index times step onto a shape in SetTweenValue. Those
 * calls therefore have to come in that order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Tween.Models
{
    public class MappingTweenGroup : TweenGroup
    {
        public MappingTweenGroup()
        {
            Name = Properties.Resources.Tween_Reflection;
            Index = 5;
            // The items are numbered 0 to 3 in the order they appear here.
            TweenItems = new List<ITweenItem>
            {
                new Transparency
                {
                    Name = Properties.Resources.Tween_Transparency,
                    IsChecked = true,
                    Index = 0
                },
                new Size
                {
                    Name = Properties.Resources.Tween_Size,
                    IsChecked = true,
                    Index = 1
                },
                new Distance
                {
                    Name = Properties.Resources.Tween_Distance,
                    IsChecked = true,
                    Index = 2
                },
                new Blur
                {
                    Name = Properties.Resources.Tween_Blur,
                    IsChecked = true,
                    Index = 3
                },
            };
        }

        public override sealed List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // A failure while reading either shape's Reflection is caught and handled like a
            // missing reflection, which disables the group.
            try
            {
                if (startShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone &&
                    endShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
                {
                    IsEnabled = true;
                }
                else
                {
                    IsEnabled = false;
                }
            }
            catch (Exception)
            {
                IsEnabled = false;
            }
        }

        #region Nested type: Transparency

        /// <summary>
        /// Linear interpolation of Reflection.Transparency. With start 0.2, end 0.6 and tweenNum 4,
        /// the step is 0.1, so index 2 writes 0.4.
        /// </summary>
        private class Transparency : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Reflection.Transparency;
                EndValue = endShape.Reflection.Transparency;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // This is float division, so a tweenNum of zero gives an infinite or NaN step
                // instead of throwing.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Reflection.Transparency = StartValue + index * StepValue;
            }
        }

        #endregion

        #region Nested type: Size

        /// <summary>
        /// Applies the same start-plus-step interpolation as Transparency, but to Reflection.Size.
        /// </summary>
        private class Size : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Reflection.Size;
                EndValue = endShape.Reflection.Size;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Reflection.Size = StartValue + index * StepValue;
            }
        }

        #endregion

        #region Nested type: Distance

        /// <summary>
        /// The item named Distance reads and writes Reflection.Offset, not a separately named
        /// property.
        /// </summary>
        private class Distance : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Reflection.Offset;
                EndValue = endShape.Reflection.Offset;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Reflection.Offset = StartValue + index * StepValue;
            }
        }

        #endregion

        #region Nested type: Blur

        /// <summary>
        /// Applies the same linear stepping to Reflection.Blur, captured from both shapes.
        /// </summary>
        private class Blur : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Reflection.Blur;
                EndValue = endShape.Reflection.Blur;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 rewrites the start blur, and index tweenNum writes the end blur up to
                // float rounding.
                shape.Reflection.Blur = StartValue + index * StepValue;
            }
        }

        #endregion
    }
}
