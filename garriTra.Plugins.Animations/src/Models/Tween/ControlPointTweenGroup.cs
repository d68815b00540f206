/*
 * Tweens the adjustment handles of a PowerPoint autoshape between a start and an end shape. The
 * group holds a single item that reads both shapes' adjustments into float arrays, derives a
 * per-tween step for each value, and writes start plus index times step into a target shape. The
 * group is enabled only when both shapes have at least one adjustment, and any exception while
 * checking disables it. SetTweenShape has to run before GenerateStepValue, and that before
 * SetTweenValue, because each call uses the values the one before it set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.Animations.Properties;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class ControlPointTweenGroup : TweenGroup
    {
        public ControlPointTweenGroup()
        {
            Name = Resources.Tween_Adjustments;
            // TweenGroupFactory sorts the groups it creates by this Index.
            Index = 10;
            TweenItems = new List<ITweenItem>
            {
                new ShapeAdjustment
                {
                    Name = Resources.Tween_ShapeAdjustments,
                    IsChecked = true,
                    Index = 0
                }
            };
        }

        public sealed override List<ITweenItem> TweenItems { get; set; }

        public override void SetTweenShape(Shape startShape, Shape endShape)
        {
            base.SetTweenShape(startShape, endShape);
            try
            {
                IsEnabled = startShape.Adjustments != null && startShape.Adjustments.Count > 0
                            && endShape.Adjustments != null && endShape.Adjustments.Count > 0;
            }
            catch (Exception)
            {
                IsEnabled = false;
            }
        }

        private class ShapeAdjustment : TweenItem<float[]>
        {
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                base.SetTweenShape(startShape, endShape);
                StartValue = GetAdjustments(startShape);
                EndValue = GetAdjustments(endShape);
            }

            public override void GenerateStepValue(int tweenNum)
            {
                // For circular arrows the value at index 3 is raised by 360 until it exceeds the
                // value at index 1. This changes StartValue and EndValue in place, so
                // SetTweenValue later starts from the shifted value.
                if (StartShape.AutoShapeType == MsoAutoShapeType.msoShapeCircularArrow)
                {
                    LetAdj2OverAdj1(ref StartValue[3], StartValue[1]);
                    if (EndValue.Length > 3)
                    {
                        LetAdj2OverAdj1(ref EndValue[3], EndValue[1]);
                    }
                }
                else if (StartShape.AutoShapeType == MsoAutoShapeType.msoShapeArc || StartShape.AutoShapeType == MsoAutoShapeType.msoShapeBlockArc || StartShape.AutoShapeType == MsoAutoShapeType.msoShapePie || StartShape.AutoShapeType == MsoAutoShapeType.msoShapeChord)
                {
                    // Arcs, block arcs, pies and chords get the same treatment, applied to index 1
                    // against index 0.
                    LetAdj2OverAdj1(ref StartValue[1], StartValue[0]);
                    if (EndValue.Length > 1)
                    {
                        LetAdj2OverAdj1(ref EndValue[1], EndValue[0]);
                    }
                }
                // The step is computed for the entries both arrays share; any extra start entries
                // keep a step of 0. For example, 0.2 to 0.5 over 3 tweens gives a step of 0.1.
                var count = Math.Min(StartValue.Length, EndValue.Length);
                // Sized to the start array, so StepValue lines up position by position with
                // StartValue in SetTweenValue.
                var a = new float[StartValue.Length];
                for (var i = 1; i <= count; i++)
                {
                    a[i - 1] = (EndValue[i - 1] - StartValue[i - 1]) / tweenNum;
                }
                StepValue = a;
            }

            /// <summary>
            /// Index 0 writes the start values, and index tweenNum gives about the end values for
            /// the shared entries: 0.2 + 3 × 0.1 = 0.5.
            /// </summary>
            public override void SetTweenValue(Shape shape, int index)
            {
                var adjustments = shape.Adjustments;
                for (var i = 1; i <= adjustments.Count; i++)
                {
                    // Adjustments is a 1-based collection, so i - 1 maps each entry to the 0-based
                    // arrays.
                    adjustments[i] = StartValue[i - 1] + index * StepValue[i - 1];
                }
            }
        }

        /// <summary>
        /// Copies the shape's 1-based adjustments into a 0-based array of the same length; a shape
        /// with no adjustments gives an empty array.
        /// </summary>
        private static float[] GetAdjustments(Shape shape)
        {
            var adjustments = shape.Adjustments;
            var count = adjustments.Count;
            var a = new float[count];
            for (var i = 1; i <= count; i++)
            {
                a[i - 1] = adjustments[i];
            }
            return a;
        }

        /// <summary>
        /// Adds 360 until adj2 is strictly greater than adj1, so equal values also move. For
        /// example, adj1 270 and adj2 90 give 450.
        /// </summary>
        private static void LetAdj2OverAdj1(ref float adj2, float adj1)
        {
            while (adj2 <= adj1)
            {
                adj2 = adj2 + 360;
            }
        }
    }
}
