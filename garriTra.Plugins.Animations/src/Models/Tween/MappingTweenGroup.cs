/*
 * Tweens a shape's reflection from a start shape to an end shape by linear interpolation of four
 * float properties: transparency, size, offset and blur. The group's SetTweenShape decides whether
 * the group applies at all. Each private item reads its start and end value in its own
 * SetTweenShape, turns their difference into a per-step increment in GenerateStepValue, and writes
 * the value for a given step index in SetTweenValue. Each call relies on state set by the one
 * before, so they must run in that order for a written value to be meaningful.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class MappingTweenGroup : TweenGroup
    {
        public MappingTweenGroup()
        {
            Name = Properties.Resources.Tween_Reflection;
            Index = 5;
            // Items are listed with Index 0 to 3 and all start checked. Each item is a private
            // nested type, so this list is the only place in the file where they are created.
            TweenItems = new List<ITweenItem>() {
                new Transparency(){
                    Name=Properties.Resources.Tween_Transparency,
                    IsChecked=true,
                    Index=0
                },
                new Size(){
                    Name=Properties.Resources.Tween_Size,
                    IsChecked=true,
                    Index=1
                },
                new Distance(){
                    Name=Properties.Resources.Tween_Distance,
                    IsChecked=true,
                    Index=2
                },
                new Blur(){
                    Name=Properties.Resources.Tween_Blur,
                    IsChecked=true,
                    Index=3
                }
            };
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        /// <summary>
        /// Enables the group only when both shapes carry a reflection of some type. Any exception
        /// while reading either Reflection leaves the group disabled instead of propagating.
        /// </summary>
        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            try
            {
                if (startShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone && endShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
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

        /// <summary>
        /// Transparency, Size, Distance and Blur share one pattern, each on its own Reflection
        /// property.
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
                // Float division: start 0.2, end 0.6 and tweenNum 4 give a step of 0.1. A tweenNum
                // of zero yields an infinite or NaN step rather than an exception.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 reproduces the start value and index tweenNum reaches the end value.
                // With the numbers above, index 2 writes 0.2 + 2 × 0.1 = 0.4.
                shape.Reflection.Transparency = StartValue + index * StepValue;
            }
        }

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

        /// <summary>
        /// Tweens Reflection.Offset under the distance label.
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
                shape.Reflection.Blur = StartValue + index * StepValue;
            }
        }

    }
}
