/*
 * Interpolates glow color, glow radius and glow transparency from a start shape to an end shape.
 * Each item reads its pair of values when the group becomes enabled and precomputes a step from
 * the frame count. It then writes start plus index times step to the target shape, or the RgbTween
 * result for the color. Enabling happens inside a try, so any failure while the items read glow
 * values disables the group.
 */
using System.Collections.Generic;
using garriTra.Helpers;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 发光补间组
    /// </summary>
    public class GlowTweenGroup : TweenGroup
    {
        /// <summary>
        /// 发光颜色
        /// </summary>
        private class Color : TweenItem<ColorHelper.Rgb>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                var startGlow = startShape.Glow;
                var endGlow = endShape.Glow;
                // The group does not check the glow radius, so a shape with no visible glow still
                // provides whatever color its Glow reports.
                StartValue = ColorHelper.Rgb.FromLong(startGlow.Color.RGB);
                EndValue = ColorHelper.Rgb.FromLong(endGlow.Color.RGB);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = RgbAverage(EndValue, StartValue, tweenNum);
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Glow.Color.RGB = RgbTween(StartValue, StepValue, index);
            }
        }

        /// <summary>
        /// 发光大小
        /// </summary>
        private class Size : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Glow.Radius;
                EndValue = endShape.Glow.Radius;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // A radius going from 0 to 12 over 6 frames gives a step of 2, so index 0 writes 0
                // and index 6 writes 12.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Glow.Radius = StartValue + index * StepValue;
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
                StartValue = startShape.Glow.Transparency;
                EndValue = endShape.Glow.Transparency;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Glow.Transparency = StartValue + index * StepValue;
            }
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public GlowTweenGroup()
        {
            Name = Resources.Tween_Glow;
            Index = 6;
            TweenItems = new List<ITweenItem>
            {
                new Color
                {
                    Name = Resources.Tween_Color,
                    IsChecked = true,
                    Index = 0
                },
                new Size
                {
                    Name = Resources.Tween_Size,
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
            try
            {
                // Only nullness is checked here. Glow radius and color are not examined, so shapes
                // whose glow has radius 0 still enable the group.
                if (startShape.Glow != null && endShape.Glow != null)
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
                // This branch is also reached when the IsEnabled = true assignment above throws,
                // because its setter loads every item from both shapes inside this try.
                IsEnabled = false;
            }
        }
    }
}
