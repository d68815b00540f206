/*
 * Tweens a shape's 3-D format from a start shape to an end shape: rotation about the X, Y and Z
 * axes, and the Z position held in ThreeD.Z. The group switches itself on only when both shapes
 * have visible 3-D formatting. Every item follows the same sequence: SetTweenShape records start
 * and end floats, GenerateStepValue divides their difference by the number of tweens, and
 * SetTweenValue writes start plus index times step. Rotations are interpolated as plain numbers,
 * with no wrapping across 0 or 360.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class ThreeDRotationTweenGroup : TweenGroup
    {
        public ThreeDRotationTweenGroup()
        {
            Name = Properties.Resources.Tween_3DRotation;
            Index = 9;
            // Four items, Index 0 to 3, all checked by default. ToGround is listed under the
            // Tween_3DZ label.
            TweenItems = new List<ITweenItem>() {
                new X(){
                    Name=Properties.Resources.Tween_3DRotationX,
                    IsChecked=true,
                    Index=0
                },
                new Y(){
                    Name=Properties.Resources.Tween_3DRotationY,
                    IsChecked=true,
                    Index=1
                },
                new Z(){
                    Name=Properties.Resources.Tween_3DRotationZ,
                    IsChecked=true,
                    Index=2
                },
                new ToGround()
                {
                    Name=Properties.Resources.Tween_3DZ,
                    IsChecked=true,
                    Index=3
                },
            };
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Requires msoTrue on both ThreeD.Visible values. A shape without visible 3-D
            // formatting on either side disables the whole group.
            IsEnabled = startShape.ThreeD.Visible == MsoTriState.msoTrue && endShape.ThreeD.Visible == MsoTriState.msoTrue;
        }

        private class X : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.RotationX;
                EndValue = endShape.ThreeD.RotationX;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Rotation is stepped without wrap-around: 350 to 10 over 4 tweens gives a step of
                // -85. The shape therefore turns back through 265, 180 and 95 rather than crossing
                // 0.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                // Index 0 restores the start angle and index tweenNum reaches the end angle.
                shape.ThreeD.RotationX = StartValue + index * StepValue;
            }
        }

        private class Y : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.RotationY;
                EndValue = endShape.ThreeD.RotationY;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.RotationY = StartValue + index * StepValue;
            }
        }

        private class Z : TweenItem<float>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.RotationZ;
                EndValue = endShape.ThreeD.RotationZ;
            }

            public override void GenerateStepValue(int tweenNum)
            {
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.RotationZ = StartValue + index * StepValue;
            }
        }

        /// <summary>
        /// ToGround interpolates ThreeD.Z, a position rather than a rotation, using the same linear
        /// step as the rotation items.
        /// </summary>
        private class ToGround:TweenItem<float> {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = startShape.ThreeD.Z;
                EndValue = endShape.ThreeD.Z;

            }

            public override void GenerateStepValue(int tweenNum)
            {
                // Example: Z from 0 to 30 over 3 tweens steps by 10. A tweenNum of zero gives an
                // infinite or NaN step, because the division is done in float.
                StepValue = (EndValue - StartValue) / tweenNum;
            }

            public override void SetTweenValue(Shape shape, int index)
            {
                shape.ThreeD.Z = StartValue + index * StepValue;
            }
        }
    }
}
