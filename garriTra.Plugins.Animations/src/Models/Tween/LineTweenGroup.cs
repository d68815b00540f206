/*
 * Interpolates line weight, line fore color and line transparency between the outline of a start
 * shape and that of an end shape. Each item follows the TweenGroup sequence: read both values when
 * the group is enabled, derive a per-frame step from tweenNum, then write the value for a given
 * frame index. Float properties use start + index * step. Colors go through ColorHelper.Rgb, with
 * RgbAverage for the step and RgbTween for the frame value. The group is enabled only when both
 * outlines are visible.
 */
using System.Collections.Generic;
using garriTra.Helpers;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 线条补间组
    /// </summary>
    public class LineTweenGroup : TweenGroup
    {
        /// <summary>
        /// 线条粗细
        /// </summary>
        private class Width : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Line.Weight;
                EndValue = endShape.Line.Weight;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // A weight going from 1 to 4 over 3 frames steps by 1, so index 1 writes 2.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Line.Weight = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 线条颜色
        /// </summary>
        private class Color : TweenItem<ColorHelper.Rgb>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                LineFormat startLine = startShape.Line;
                LineFormat endLine = endShape.Line;
                StartValue = ColorHelper.Rgb.FromLong(startLine.ForeColor.RGB);
                EndValue = ColorHelper.Rgb.FromLong(endLine.ForeColor.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // End comes before start here, the same order as in the fill and glow color items.
                StepValue = RgbAverage(EndValue, StartValue, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // This runs once per frame index, and the integer returned by RgbTween is assigned
                // directly to the outline's fore color.
                shape.Line.ForeColor.RGB = RgbTween(StartValue, StepValue, index);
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
                StartValue = startShape.Line.Transparency;
                EndValue = endShape.Line.Transparency;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Line.Transparency = StartValue + index * StepValue;
            }
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public LineTweenGroup()
        {
            Name = Resources.Tween_Line;
            Index = 2;
            TweenItems = new List<ITweenItem>
            {
                new Width
                {
                    Name = Resources.Tween_LineWeight,
                    IsChecked = true,
                    Index = 0
                },
                new Color
                {
                    Name = Resources.Tween_Color,
                    IsChecked = true,
                    Index = 1
                },
                new Transparency
                {
                    Name = Resources.Tween_Transparency,
                    IsChecked = true,
                    Index = 2
                }
            };
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Visible must be msoTrue on both outlines, and any other tri-state value disables the
            // group. There is no try, so exceptions from reading Line or from item loading in the
            // IsEnabled setter reach the caller.
            IsEnabled = startShape.Line.Visible == MsoTriState.msoTrue && endShape.Line.Visible == MsoTriState.msoTrue;
        }
    }
}
