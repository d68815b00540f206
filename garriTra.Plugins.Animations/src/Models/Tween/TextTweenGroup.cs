/*
 * Tweens text formatting between two shapes: the font size and font color of each shape's whole
 * text range. The group is enabled only when both shapes report a text frame. The size item
 * interpolates linearly, while the color item delegates its arithmetic to RgbAverage and RgbTween.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class TextTweenGroup : TweenGroup
    {
        public TextTweenGroup()
        {
            Name = Properties.Resources.Tween_Text;
            Index = 3;
            TweenItems = new List<ITweenItem>() {
                new Size(){
                    Name=Properties.Resources.Tween_TextSize,
                    IsChecked=true,
                    Index=0
                },
                new Color(){
                    Name=Properties.Resources.Tween_Color,
                    IsChecked=true,
                    Index=1
                },
            };
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Guards the items below, which all read TextFrame.TextRange.Font. Only msoTrue on
            // both shapes enables the group.
            IsEnabled = startShape.HasTextFrame == MsoTriState.msoTrue && endShape.HasTextFrame == MsoTriState.msoTrue;
        }

        private class Size : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                // Values come from the font of the entire TextRange, and SetTweenValue writes back
                // to that entire range as well.
                var startFont = startShape.TextFrame.TextRange.Font;
                var endFont = endShape.TextFrame.TextRange.Font;
                StartValue = startFont.Size;
                EndValue = endFont.Size;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Example: 12 pt to 24 pt over 6 tweens steps by 2 pt, so index 3 writes 18 pt and
                // index 6 writes 24 pt.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.TextFrame.TextRange.Font.Size = StartValue + index * StepValue;
            }
        }

        private class Color : TweenItem<ColorHelper.Rgb>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                var startFont = startShape.TextFrame.TextRange.Font;
                var endFont = endShape.TextFrame.TextRange.Font;
                StartValue = ColorHelper.Rgb.FromLong(startFont.Color.RGB);
                EndValue = ColorHelper.Rgb.FromLong(endFont.Color.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // End and start go in that order. The step is stored as an Rgb and handed to
                // RgbTween in SetTweenValue.
                StepValue = RgbAverage(EndValue, StartValue, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.TextFrame.TextRange.Font.Color.RGB = RgbTween(StartValue, StepValue, index);
            }
        }
    }
}
