/*
 * Tweens a shape's shadow from a start shape to an end shape: its color, transparency, size, blur
 * and X/Y offset. The group is enabled only when both shapes have a visible shadow. Each private
 * item then captures its start and end values, turns them into a per-step increment from the
 * number of tweens, and writes the interpolated value for a given step index onto a shape. The
 * float items share the formula start plus index times step. The color item hands its arithmetic
 * to RgbAverage and RgbTween, and the offset item keeps separate X and Y state.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class ShadowTweenGroup : TweenGroup
    {
        public ShadowTweenGroup()
        {
            Name = Properties.Resources.Tween_Shadow;
            Index = 4;
            // Five items, Index 0 to 4, all checked by default.
            TweenItems = new List<ITweenItem>() {
                new Color(){
                    Name=Properties.Resources.Tween_Color,
                    IsChecked=true,
                    Index=0
                },
                new Transparency(){
                    Name=Properties.Resources.Tween_Transparency,
                    IsChecked=true,
                    Index=1
                },
                new Size(){
                    Name=Properties.Resources.Tween_Size,
                    IsChecked=true,
                    Index=2
                },
                new Blur(){
                    Name=Properties.Resources.Tween_Blur,
                    IsChecked=true,
                    Index=3
                },
                new Offset(){
                    Name=Properties.Resources.Tween_Offset,
                    IsChecked=true,
                    Index=4
                }
            };
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Visible is a tri-state, so only an explicit msoTrue on both shadows enables the
            // group. Any other value on either side disables it.
            IsEnabled = startShape.Shadow.Visible == MsoTriState.msoTrue && endShape.Shadow.Visible == MsoTriState.msoTrue;
        }

        private class Color : TweenItem<ColorHelper.Rgb>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                var startShadow = startShape.Shadow;
                var endShadow = endShape.Shadow;
                // The RGB long of each shadow's fore color is unpacked into an Rgb value so it can
                // be stepped.
                StartValue = ColorHelper.Rgb.FromLong(startShadow.ForeColor.RGB);
                EndValue = ColorHelper.Rgb.FromLong(endShadow.ForeColor.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // End comes before start in this call. The resulting Rgb step is kept for
                // SetTweenValue, which passes it back to RgbTween.
                StepValue = RgbAverage(EndValue, StartValue, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // The value RgbTween builds for this index from start and step is assigned
                // straight to the fore color's RGB.
                shape.Shadow.ForeColor.RGB = RgbTween(StartValue, StepValue, index);                
            }
        }


        private class Transparency : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Shadow.Transparency;
                EndValue = endShape.Shadow.Transparency;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Example: transparency 0 to 0.5 over 5 tweens steps by 0.1, so index 3 writes
                // 0.3.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Shadow.Transparency = StartValue + index * StepValue;
            }
        }

        private class Size : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Shadow.Size;
                EndValue = endShape.Shadow.Size;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Shadow.Size = StartValue + index * StepValue;
            }
        }

        private class Blur : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Shadow.Blur;
                EndValue = endShape.Shadow.Blur;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Shadow.Blur = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// Offset tweens two values at once. It keeps its own X and Y fields and leaves the
        /// inherited StartValue, EndValue and StepValue unset.
        /// </summary>
        private class Offset : TweenItem<float>
        {
            private float _startOffsetX, _startOffsetY, _endOffsetX, _endOffsetY, _stepOffsetX, _stepOffsetY;
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                _startOffsetX = startShape.Shadow.OffsetX;
                _startOffsetY = startShape.Shadow.OffsetY;
                _endOffsetX = endShape.Shadow.OffsetX;
                _endOffsetY = endShape.Shadow.OffsetY;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Each axis is stepped separately: X from 0 to 8 and Y from 4 to 0 over 4 tweens
                // give steps of 2 and -1.
                _stepOffsetX = (_endOffsetX - _startOffsetX) / tweenNum;
                _stepOffsetY = (_endOffsetY - _startOffsetY) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Both axes use the same index, so the shadow moves along a straight line. With
                // the example above, index 2 puts it at (4, 2).
                shape.Shadow.OffsetX = _startOffsetX + index * _stepOffsetX;
                shape.Shadow.OffsetY = _startOffsetY + index * _stepOffsetY;
            }
        }
    }
}
