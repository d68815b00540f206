/*
 * Interpolates a shape's height, width, left, top and rotation between a start shape and an end
 * shape. Each nested item takes its start and end value from the two shapes in SetTweenShape.
 * GenerateStepValue turns the difference into a per-frame step, and SetTweenValue writes start
 * plus index times step to a target shape. The group sets IsEnabled to true on every SetTweenShape
 * call, and the TweenGroup setter then reloads the items from the stored shapes. That call
 * therefore has to come before GenerateAvarage and SetTweenValue.
 */
using System.Collections.Generic;
using garriTra.Plugins.Animations.Properties;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 基础补间组
    /// </summary>
    public class BasicTweenGroup : TweenGroup
    {
        /// <summary>
        /// 高度
        /// </summary>
        private class Height : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                // The height is read only here, so later edits to either shape are not seen until
                // SetTweenShape runs again.
                StartValue = startShape.Height;
                EndValue = endShape.Height;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // This is float division: a height going from 100 to 160 with tweenNum 4 gives a
                // step of 15. A tweenNum of 0 throws no exception; it yields Infinity, or NaN when
                // both heights are equal.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 gives the start height and index tweenNum gives the end height. For the
                // example above, index 2 writes 100 + 2 * 15 = 130. Indexes beyond tweenNum keep
                // extrapolating.
                shape.Height = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        private class Width : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Width;
                EndValue = endShape.Width;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Width = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 水平位置
        /// </summary>
        private class X : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Left;
                EndValue = endShape.Left;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Left = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 垂直位置
        /// </summary>
        private class Y : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Top;
                EndValue = endShape.Top;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.Top = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        private class Rotation : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.Rotation;
                EndValue = endShape.Rotation;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Rotation is interpolated linearly and does not wrap at 360. For example, 350 to
                // 10 over 4 frames gives a step of -85, so index 1 writes 265.
                shape.Rotation = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// The constructor builds all five items. Only items whose IsChecked is true take part in
        /// GenerateAvarage and SetTweenValue, but every item reads shape values when the group is
        /// enabled.
        /// </summary>
        public sealed override List<ITweenItem> TweenItems { get; set; }

        public BasicTweenGroup()
        {
            Name = Resources.Tween_Base;
            // Groups are sorted by Index, so this group comes first (0), before fill (1) and line
            // (2).
            Index = 0;
            TweenItems = new List<ITweenItem>
            {
                new Height
                {
                    Name = Resources.Tween_ShapeHeight,
                    Index = 0,
                    IsChecked = true
                },
                new Width
                {
                    Name = Resources.Tween_ShapeWidth,
                    Index = 1,
                    IsChecked = true
                },
                new X
                {
                    Name = Resources.Tween_ShapeLeft,
                    Index = 2,
                    IsChecked = true
                },
                new Y
                {
                    Name = Resources.Tween_ShapeTop,
                    Index = 3,
                    IsChecked = true
                },
                new Rotation
                {
                    Name = Resources.Tween_ShapeRotation,
                    Index = 4,
                    IsChecked = true
                }
            };
        }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // This is assigned after the base call so that StartShape and EndShape are already
            // stored when the IsEnabled setter passes them to every item. The setter reloads the
            // items even when the value was already true.
            IsEnabled = true;
        }
    }
}
