/*
 * Interpolates fill fore color and fill transparency between a start shape and an end shape. The
 * color's RGB integers are converted with ColorHelper.Rgb.FromLong. RgbAverage computes the
 * per-frame step from them, and RgbTween produces the integer written back for a given index. The
 * group is enabled only when both shapes have a visible fill.
 */
using System.Collections.Generic;
using garriTra.Helpers;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 填充补间组
    /// </summary>
    public class FillTweenGroup : TweenGroup
    {
        /// <summary>
        /// 填充颜色
        /// </summary>
        private class Color : TweenItem<ColorHelper.Rgb>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                FillFormat startFill = startShape.Fill;
                FillFormat endFill = endShape.Fill;
                StartValue = ColorHelper.Rgb.FromLong(startFill.ForeColor.RGB);
                EndValue = ColorHelper.Rgb.FromLong(endFill.ForeColor.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // End is passed before start here, the same order used by the other color items in
                // these groups.
                StepValue = RgbAverage(EndValue, StartValue, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // RgbTween combines the start color, the step and the frame index into the integer
                // that is assigned to the fill's RGB.
                int tw = RgbTween(StartValue, StepValue, index);
                shape.Fill.ForeColor.RGB = tw;
            }
        }

        /// <summary>
        /// 透明度
        /// </summary>
        private class Transparency : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Fill.Transparency;
                EndValue = endShape.Fill.Transparency;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Transparency going from 0 to 0.5 over 5 frames steps by 0.1, so index 3 writes
                // 0.3.
                shape.Fill.Transparency = StartValue + index * StepValue;
            }
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public FillTweenGroup()
        {
            Name = Resources.Tween_Fill;
            Index = 1;
            TweenItems = new List<ITweenItem>
            {
                new Color
                {
                    Name = Resources.Tween_Color,
                    IsChecked = true,
                    Index = 0
                },
                new Transparency
                {
                    Name = Resources.Tween_Transparency,
                    IsChecked = true,
                    Index = 1
                }
            };
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // There is no try here. An exception from reading either Fill, or from the item
            // loading that the IsEnabled setter triggers, reaches the caller.
            IsEnabled = startShape.Fill.Visible == MsoTriState.msoTrue && endShape.Fill.Visible == MsoTriState.msoTrue;
        }
    }
}
