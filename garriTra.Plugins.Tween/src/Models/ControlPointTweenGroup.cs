/*
 * Tweens the numeric adjustment handles of autoshapes between a start shape and an end shape. The
 * group enables itself only when both shapes report at least one adjustment. Its single item reads
 * each shape's adjustments into a zero-based float array, computes a per-frame step for each
 * handle, and writes start plus index times step back onto a shape. For circular arrows and
 * arc-like shapes, an angle pair is first moved by whole turns. The calls must run in the order
 * SetTweenShape, then GenerateStepValue, then SetTweenValue once per frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Tween.Models
{
    public class ControlPointTweenGroup : TweenGroup
    {
        public ControlPointTweenGroup()
        {
            Name = Properties.Resources.Tween_Adjustments;
            Index = 10;
            TweenItems = new List<ITweenItem>
            {
                new ShapeAdjustment {Name = Properties.Resources.Tween_ShapeAdjustments, IsChecked = true, Index = 0},
            };
        }

        public override sealed List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            // Any exception thrown while reading either shape's Adjustments is caught, and the
            // group is left disabled instead of the exception propagating.
            try
            {
                if (startShape.Adjustments != null && startShape.Adjustments.Count > 0 &&
                    endShape.Adjustments != null && endShape.Adjustments.Count > 0)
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
        /// Copies the one-based Adjustments collection into a zero-based array, so handle i of the
        /// shape lands at result[i - 1]. A shape with no handles yields an empty array.
        /// </summary>
        private static float[] GetAdjustments(Shape shape)
        {
            var adjs = shape.Adjustments;
            var adjCount = adjs.Count;
            var result = new float[adjCount];
            for (var i = 1; i <= adjCount; i++)
            {
                // ReSharper disable once PossibleInvalidOperationException
                result[i - 1] = adjs[i];
            }
            return result;
        }

        /// <summary>
        /// Adds whole turns of 360 to adj2 until it is strictly greater than adj1. For example,
        /// adj1 = 90 and adj2 = 30 gives 390, and adj2 = 90 gives 450 because equality also adds a
        /// turn. A value already above adj1 is left unchanged.
        /// </summary>
        private static void LetAdj2OverAdj1(ref float adj2, float adj1)
        {
            while (adj2 <= adj1)
            {
                adj2 = adj2 + 360;
            }
        }

        #region Nested type: ShapeAdjustment

        /// <summary>
        /// Treats the whole adjustment array as one value, so StartValue, EndValue and StepValue
        /// are parallel arrays indexed by the shape's handle number minus one.
        /// </summary>
        private class ShapeAdjustment : TweenItem<float[]>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = GetAdjustments(startShape);
                EndValue = GetAdjustments(endShape);
            }

            /// <summary>
            /// The angle pair is unwrapped before the deltas are computed, so the tween runs the
            /// same way round on both shapes. The pair is unwrapped only when both shapes share
            /// the same type, and the indices used assume that shape type's adjustment layout.
            /// </summary>
            public override void GenerateStepValue(int tweenNum)
            {
                if (StartShape.AutoShapeType == MsoAutoShapeType.msoShapeCircularArrow &&
                    EndShape.AutoShapeType == StartShape.AutoShapeType)
                {
                    // This writes into the StartValue and EndValue arrays in place, so
                    // SetTweenValue later starts from the unwrapped angles. A repeated call finds
                    // them already above their partner and leaves them alone.
                    LetAdj2OverAdj1(ref StartValue[3], StartValue[1]);
                    LetAdj2OverAdj1(ref EndValue[3], EndValue[1]);
                }
                else if (EndShape.AutoShapeType == StartShape.AutoShapeType &&
                         (StartShape.AutoShapeType == MsoAutoShapeType.msoShapeArc ||
                         StartShape.AutoShapeType == MsoAutoShapeType.msoShapeBlockArc ||
                         StartShape.AutoShapeType == MsoAutoShapeType.msoShapePie ||
                         StartShape.AutoShapeType == MsoAutoShapeType.msoShapeChord))
                {
                    LetAdj2OverAdj1(ref StartValue[1], StartValue[0]);
                    LetAdj2OverAdj1(ref EndValue[1], EndValue[0]);
                }

                // Only handles present on both shapes get a step; any extra start handles keep a
                // zero step.
                var adjCount = Math.Min(StartValue.Length, EndValue.Length);
                var result = new float[StartValue.Length];
                for (var i = 1; i <= adjCount; i++)
                {
                    // For example, a handle going from 10 to 50 with tweenNum 4 steps by 10 per
                    // frame.
                    result[i - 1] = (EndValue[i - 1] - StartValue[i - 1]) / tweenNum;
                }
                StepValue = result;
            }

            /// <summary>
            /// Walks the target shape's own handle count and reads StartValue and StepValue at the
            /// matching zero-based position. Index 0 writes the start values and index tweenNum
            /// writes start plus the full difference.
            /// </summary>
            public override void SetTweenValue(Shape shape, int index)
            {
                var adjs = shape.Adjustments;
                for (var i = 1; i <= adjs.Count; i++)
                {
                    adjs[i] = StartValue[i - 1] + index * StepValue[i - 1];
                }
            }
        }

        #endregion
    }
}
