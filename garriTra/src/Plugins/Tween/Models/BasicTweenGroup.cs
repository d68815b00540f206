/*
 * Builds the basic tween group of position, size and rotation items; each item reads a start and
 * end value from two PowerPoint shapes and writes a value for a given index onto a target shape.
 * Each item is used in call order: SetTweenShape captures StartValue and EndValue, SetTweenCount
 * turns their difference into StepValue, and Apply writes GetTweenValue(index) to the shape.
 * Shapes that IsLineShape reports as lines get special handling, because their drawn direction
 * depends on flips and the bounding box. For them, Left and Top add the flipped width or height,
 * and Rotation derives and rebuilds the angle from the box instead of using Shape.Rotation.
 */
using garriTra.Plugins.Tween.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using garriTra.Plugins.Tween.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using static Microsoft.Office.Interop.PowerPoint.Shape;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.Tween.Models
{
    // 基本补间组
    public class BasicTweenGroup : TweenGroup
    {
        public BasicTweenGroup() : base(GroupType.Base)
        {
            // Rotation comes last in this list, and for lines its Apply also rewrites Width,
            // Height, Top and Left, so values written by the other items can be changed by it.
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>
            {
                new Left(),
                new Top(),
                new Height(),
                new Width(),
                new Rotation()
            });
        }

        /// <summary>
        /// Returns true for every pair, so these items are enabled whatever the two shapes contain,
        /// unlike the fill group, which needs both fills visible.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            return true;
        }

        /// <summary>
        /// A shape counts as a line when it is a plain line, or when it is an autoshape that is a
        /// connector with a mixed autoshape type. Callers pass only the start shape, so the end
        /// shape is treated the same way whatever its own type.
        /// </summary>
        private static bool IsLineShape(Shape a)
        {
            return a.Type == MsoShapeType.msoLine ||
                   (a.Type == MsoShapeType.msoAutoShape &&
                    a.Connector == MsoTriState.msoTrue &&
                    a.AutoShapeType == MsoAutoShapeType.msoShapeMixed);
        }

        public class Height : TweenItemWithNumber
        {
            public Height() : base(PropertyType.BaseHeight)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Both shapes must be non-null, and each missing one gets its own resource
                // message; only the heights are read, nothing is written to the shapes.
                if (startShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_1);
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_2);
                }

                StartValue = startShape.Height;
                EndValue = endShape.Height;
            }

            /// <summary>
            /// StepValue is the change per step: heights 100 and 160 over 3 tweens give 20 per
            /// step. It reads StartValue and EndValue, so SetTweenShape has to run first.
            /// </summary>
            public override void SetTweenCount(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.Height = GetTweenValue(index);
            }
        }

        public class Width : TweenItemWithNumber
        {
            public Width() : base(PropertyType.BaseWidth)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_3);
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_4);
                }

                StartValue = startShape.Width;
                EndValue = endShape.Width;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.Width = GetTweenValue(index);
            }
        }

        public class Left : TweenItemWithNumber
        {
            public Left() : base(PropertyType.BaseLeft)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_5);
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_6);
                }

                StartValue = startShape.Left;
                EndValue = endShape.Left;

                // Non-line shapes use Left as it is, and the start shape's type decides this for
                // both shapes.
                if (!IsLineShape(startShape))
                    return;

                // A horizontally flipped line records Left plus Width, the opposite edge of its
                // box: Left 50 and Width 100 with a flip give 150. SetShapeRotation takes Width
                // off Left again when it leaves a line horizontally flipped.
                if (startShape.HorizontalFlip == MsoTriState.msoTrue)
                    StartValue += startShape.Width;
                if (endShape.HorizontalFlip == MsoTriState.msoTrue)
                    EndValue += endShape.Width;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.Left = GetTweenValue(index);
            }
        }

        public class Top : TweenItemWithNumber
        {
            public Top() : base(PropertyType.BaseTop)
            {
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_7);
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_8);
                }

                StartValue = startShape.Top;
                EndValue = endShape.Top;

                if (!IsLineShape(startShape))
                    return;

                // Same rule vertically: a flipped line's Top gets its Height added, which
                // SetShapeRotation subtracts again for a vertically flipped result.
                if (startShape.VerticalFlip == MsoTriState.msoTrue)
                    StartValue += startShape.Height;
                if (endShape.VerticalFlip == MsoTriState.msoTrue)
                    EndValue += endShape.Height;
            }

            public override void Apply(ref Shape shape, int index)
            {
                shape.Top = GetTweenValue(index);
            }
        }

        public class Rotation : TweenItemWithNumber
        {
            /// <summary>
            /// Set by SetTweenShape from the start shape. When true, both reading and writing the
            /// angle go through the line's box and flips instead of Shape.Rotation, so Apply
            /// depends on SetTweenShape having run.
            /// </summary>
            private bool _flipToFalse;

            public Rotation() : base(PropertyType.BaseRotation)
            {
            }

            public override void SetTweenCount(int tweenCount)
            {
                double distance = EndValue - StartValue;
                // 选择转动幅度小的角度转动
                if ( Math.Abs(EndValue - StartValue ) > 180)
                {
                    // When the direct difference is over 180, the other way round is shorter. From
                    // 350 to 10 this gives 20, which stays +20 because start is not below end, so
                    // the turn passes through 360; from 10 to 350 it gives 20, negated to -20.
                    distance = 360 - Math.Abs(EndValue - StartValue);

                    if (StartValue < EndValue)
                    {
                        distance *= -1;
                    }
                }

                // The step may be negative or carry the angle past 0 or 360. SetShapeRotation
                // wraps line angles by one turn, while other shapes take the value as it is.
                StepValue = distance / tweenCount;
            }

            private float GetShapeRotation(Shape shape)
            {
                // Non-line shapes report Shape.Rotation directly.
                if (!_flipToFalse)
                    return shape.Rotation;

                // For a line the drawn angle comes from its bounding box, not from Rotation; a
                // zero width is treated as angle 90 to avoid dividing by zero.
                var rotation = shape.Width == 0 ? 90 : Math.Atan(shape.Height / shape.Width) * 180 / Math.PI;

                // The box angle lies between 0 and 90 for non-negative sizes, and the flip pair
                // moves it into one quadrant. Width 100 and Height 100 with no flip give 45 and
                // then 135; a horizontal flip alone would give 225.
                var hasHFlip = shape.HorizontalFlip == MsoTriState.msoTrue;
                var hasVFlip = shape.VerticalFlip == MsoTriState.msoTrue;

                if (hasHFlip)
                {
                    if (hasVFlip)
                    {
                        // 水平翻转 + 垂直翻转
                        rotation = (270 + rotation);
                    }
                    else
                    {
                        // 水平翻转 + 非垂直翻转
                        rotation = (270 - rotation);
                    }
                }
                else
                {
                    if (hasVFlip)
                    {
                        // 非水平翻转 + 垂直翻转
                        rotation = (90 - rotation);
                    }
                    else
                    {
                        // 非水平翻转 + 非垂直翻转
                        rotation = (90 + rotation);
                    }
                }

                return (float)rotation;
            }

            private void SetShapeRotation(Shape shape, float tweenValue)
            {
                // Flip toggles a state, so each axis is flipped only when its current state
                // differs from the target.
                void ApplyFlips(MsoTriState horizontal, MsoTriState vertical)
                {
                    if (shape.HorizontalFlip != horizontal)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }

                    if (shape.VerticalFlip != vertical)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipVertical);
                    }
                }

                // Non-line shapes take the tween value as their rotation directly.
                if (!_flipToFalse)
                {
                    shape.Rotation = tweenValue;
                    return;
                }

                // The line keeps its length r, the box diagonal, and its box is rebuilt from the
                // angle. Width and Height 100 give r of about 141.4, and 135 degrees then gives
                // Width and Height of about 100 each.
                var r = Math.Sqrt(shape.Width * shape.Width + shape.Height * shape.Height);
                var angleOfRotation = tweenValue / 180 * Math.PI;
                shape.Width = (float)(r * Math.Abs(Math.Sin(angleOfRotation)));
                shape.Height = (float)(Math.Abs(Math.Cos(angleOfRotation)) * r);

                // tweenValue表示形状绕中心顺时针旋转的角度
                if (tweenValue < 0)
                {
                    tweenValue += 360;
                }

                if (tweenValue >= 360)
                {
                    tweenValue -= 360;
                }

                // Only one turn is added or removed, so values from -360 up to just below 720 end
                // in 0 to below 360. A value of exactly 0 matches no quadrant and leaves the
                // current flips unchanged.
                if (tweenValue > 0)
                {
                    if (tweenValue < 90)
                    {
                        // Each quadrant picks the flip pair that GetShapeRotation maps back into
                        // the same quadrant: 135 leaves both flips off, matching the 90 + 45 case.
                        ApplyFlips(MsoTriState.msoFalse, MsoTriState.msoTrue);
                    }
                    else if (tweenValue < 180)
                    {
                        ApplyFlips(MsoTriState.msoFalse, MsoTriState.msoFalse);
                    }
                    else if (tweenValue < 270)
                    {
                        ApplyFlips(MsoTriState.msoTrue, MsoTriState.msoFalse);
                    }
                    else if (tweenValue < 360)
                    {
                        ApplyFlips(MsoTriState.msoTrue, MsoTriState.msoTrue);
                    }
                }

                // For a vertically flipped result Height is taken off Top, the reverse of the
                // offset the Top item adds to a flipped line; Left is handled the same way with
                // Width.
                if (shape.VerticalFlip == MsoTriState.msoTrue)
                {
                    shape.Top = shape.Top - shape.Height;
                }

                if (shape.HorizontalFlip == MsoTriState.msoTrue)
                {
                    shape.Left = shape.Left - shape.Width;
                }
            }

            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_9);
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(
                        PluginResources.TweenFunction_BasicTween_SetTweenShape_NullReferenceException_Shape_10);
                }

                // The start shape alone decides whether both angles are read as line angles, and
                // the flag stays in effect for every later Apply.
                _flipToFalse = IsLineShape(startShape);

                StartValue = GetShapeRotation(startShape);
                EndValue = GetShapeRotation(endShape);
            }

            public override void Apply(ref Shape shape, int index)
            {
                // The value is passed on without clamping; SetShapeRotation does any wrapping.
                var value = GetTweenValue(index);
                SetShapeRotation(shape, value);
            }
        }
    }
}
