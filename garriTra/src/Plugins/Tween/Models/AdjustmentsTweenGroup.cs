/*
 * Interpolates a shape's adjustment values between a start shape and an end shape. The group turns
 * itself on only when both shapes have adjustments and the end shape has at least as many as the
 * start shape. It holds one Adjustment item, which must be used in order: SetTweenShape reads both
 * value arrays, SetTweenCount turns their difference into a per-step increment, then GetTweenValue
 * or Apply computes start plus index times step for each value.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Tween.Models {
    public class AdjustmentsTweenGroup : TweenGroup {
        public AdjustmentsTweenGroup() : base(GroupType.Adjustments) {
            Children = new ObservableCollection<ITweenItem>()
            {
                new Adjustment(),
            };
        }

        /// <summary>
        /// Any exception while reading the shapes' adjustments gives false. The count check keeps
        /// EndValue at least as long as StartValue, which SetTweenCount indexes by StartValue's
        /// length.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape) {
            try {
                return startShape?.Adjustments != null && startShape.Adjustments.Count > 0 &&
                        endShape?.Adjustments != null && endShape.Adjustments.Count > 0 &&
                        endShape.Adjustments.Count >= startShape.Adjustments.Count;
            } catch (Exception) {
                return false;
            }
        }

        public class Adjustment : TweenItem<float[], float[]> {
            public Adjustment() : base(PropertyType.Adjustments) { }

            /// <summary>
            /// Adjustments is indexed from 1, so item i goes into slot i-1 of the result.
            /// </summary>
            private static float[] ReadAdjustments(Shape shape) {
                if (shape == null) throw new NullReferenceException();

                var adjs = shape.Adjustments;
                var count = adjs.Count;
                var result = new float[count];
                for (int i = 1; i <= count; i++) {
                    result[i-1] = adjs[i];
                }
                return result;
            }

            /// <summary>
            /// Adds 360 to a until it is strictly greater than b. For example, a=90 and b=270
            /// becomes 450, while a=270 and b=90 stays unchanged.
            /// </summary>
            private static void AbsAngle(ref float a, float b) {
                while (a <= b) {
                    a += 360;
                }
            }

            public override void SetTweenShape(Shape startShape, Shape endShape) {
                if (startShape == null) throw new NullReferenceException();
                if (endShape == null) throw new NullReferenceException();

                StartValue = ReadAdjustments(startShape);
                EndValue = ReadAdjustments(endShape);

                // For these shape types, AbsAngle raises one adjustment past another in both
                // arrays before any steps are computed, so the differences are taken on the
                // shifted values. These shapes need enough adjustments for the indices used: four
                // for the circular arrow and two for the others.
                switch (startShape.AutoShapeType) {
                    case MsoAutoShapeType.msoShapeCircularArrow:
                        AbsAngle(ref StartValue[3], StartValue[1]);
                        AbsAngle(ref EndValue[3], EndValue[1]);
                        break;
                    case MsoAutoShapeType.msoShapeBlockArc:
                    case MsoAutoShapeType.msoShapeArc:
                    case MsoAutoShapeType.msoShapePie:
                    case MsoAutoShapeType.msoShapeChord:
                        AbsAngle(ref StartValue[1], StartValue[0]);
                        AbsAngle(ref EndValue[1], EndValue[0]);
                        break;
                }   
            }

            public override void SetTweenCount(int tweenNum) {
                if (StartValue == null) throw new NullReferenceException();
                if (EndValue == null) throw new NullReferenceException();

                var amount = StartValue.Length;
                var steps = new float[amount];
                // Example: start 10, end 110 and tweenNum 4 give a step of 25. A tweenNum of 0
                // makes this a float division by zero, so the steps become infinite or NaN instead
                // of throwing.
                for (int i = 1; i <= amount; i++) {
                    steps[i-1] = (EndValue[i-1] - StartValue[i-1]) / tweenNum;
                }

                StepValue = steps;
            }

            public override float[] GetTweenValue(int index) {
                if (StartValue == null) throw new NullReferenceException();
                if (StepValue == null) throw new NullReferenceException();

                var amount = StartValue.Length;
                var values = new float[amount];

                // Index 0 returns the start values, and index tweenNum returns the end values up
                // to float rounding.
                for (int i = 1; i <= amount; i++) {
                    values[i-1] = StartValue[i-1] + index * StepValue[i-1];
                }

                return values;
            }

            public override void Apply(ref Shape shape, int index) {
                if (StartValue == null) throw new NullReferenceException();
                if (StepValue == null) throw new NullReferenceException();

                var adjs = shape.Adjustments;
                var count = adjs.Count;

                // The loop uses the target shape's own count, so StartValue and StepValue need at
                // least that many entries.
                for (int i = 1; i <= count; i++) {
                    adjs[i] = StartValue[i - 1] + index * StepValue[i - 1];
                }
            }
        }
    }
}
