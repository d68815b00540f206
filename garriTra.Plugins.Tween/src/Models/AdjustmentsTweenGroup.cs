namespace garriTra.Plugins.Tween.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using garriTra.Plugins.ShapeProperties.Shared;

    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;

    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

    /// <summary>
    /// The adjustments tween group.
    /// </summary>
    public class AdjustmentsTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentsTweenGroup"/> class.
        /// </summary>
        public AdjustmentsTweenGroup()
            : base(GroupType.Adjustments)
        {
            // One child covers every adjustment handle as a single array.
            this.Children = new ObservableCollection<ITweenItem>(new List<ITweenItem> { new Adjustment() });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a value indicating whether is enabled.
        /// </summary>
        /// <param name="startShape">
        /// The start shape.
        /// </param>
        /// <param name="endShape">
        /// The end shape.
        /// </param>
        /// <returns>
        /// The is enabled.
        /// </returns>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // Needs at least one handle on both shapes, and the end shape needs at least as
                // many handles as the start shape.
                return startShape.Adjustments != null && startShape.Adjustments.Count > 0
                       && endShape.Adjustments != null && endShape.Adjustments.Count > 0
                       && endShape.Adjustments.Count >= startShape.Adjustments.Count;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// The adjustment.
        /// </summary>
        public class Adjustment : TweenItem<float[], float[]>
        { 
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Adjustment"/> class.
            /// </summary>
            public Adjustment()
                : base(PropertyType.Adjustments)
            {
            }

            #endregion

            #region Methods

            /// <summary>
            /// The receive adjustments.
            /// </summary>
            /// <param name="shape">
            /// The shape.
            /// </param>
            /// <returns>
            /// The receive adjustments.
            /// </returns>
            private static float[] ReceiveAdjustments(Shape shape)
            {
                // Adjustments is indexed from 1, so index i goes into array slot i - 1.
                var n = shape.Adjustments;
                var count = n.Count;
                var returnValue = new float[count];

                for (var i = 1; i <= count; i++)
                {
                    returnValue[i - 1] = n[i];
                }

                return returnValue;
            }

            /// <summary>
            /// The correct circular arrow vals.
            /// </summary>
            /// <param name="corrector">
            /// The corrector.
            /// </param>
            /// <param name="targetValue">
            /// The target value.
            /// </param>
            private static void CorrectCircularArrowVals(ref float corrector, float targetValue)
            {
                // Raises the value by whole turns until it is above the target. Example: 30 with a
                // target of 200 becomes 390.
                while (corrector <= targetValue)
                {
                    corrector += 360;
                }
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                this.StartValue = ReceiveAdjustments(startShape);
                this.EndValue = ReceiveAdjustments(endShape);

                // Only the start shape's type is checked; the end shape is assumed to be the same
                // type and to have at least as many handles.
                switch (startShape.AutoShapeType)
                {
                    case MsoAutoShapeType.msoShapeCircularArrow:
                        // For circular arrows, angle handle 3 is moved above handle 1 so the blend
                        // sweeps forward and does not wrap backwards.
                        CorrectCircularArrowVals(ref this.StartValue[3], this.StartValue[1]);
                        CorrectCircularArrowVals(ref this.EndValue[3], this.EndValue[1]);
                        break;
                    case MsoAutoShapeType.msoShapeBlockArc:
                    case MsoAutoShapeType.msoShapeArc:
                    case MsoAutoShapeType.msoShapePie:
                    case MsoAutoShapeType.msoShapeChord:
                        // For arc-like shapes, the end angle (handle 1) is kept above the start
                        // angle (handle 0) in the same way.
                        CorrectCircularArrowVals(ref this.StartValue[1], this.StartValue[0]);
                        CorrectCircularArrowVals(ref this.EndValue[1], this.EndValue[0]);
                        break;
                }
            }

            /// <inheritdoc />
            public override void SetTweenCount(int tweenNum)
            {
                // Arrays are sized from the start shape; the enable check makes sure the end shape
                // has at least as many handles.
                var i = this.StartValue.Length;
                var returnValue = new float[i];
                for (var j = 1; j <= i; j++)
                {
                    // Per-handle step. Example: 0.2 to 0.5 over 3 steps gives 0.1.
                    returnValue[j - 1] = (this.EndValue[j - 1] - this.StartValue[j - 1]) / tweenNum;
                }

                this.StepValue = returnValue;
            }

            /// <inheritdoc />
            public override float[] GetTweenValue(int index)
            {
                var i = this.StartValue.Length;
                var returnValue = new float[i];
                for (var j = 1; j <= i; j++)
                {
                    returnValue[j - 1] = this.StartValue[j - 1] + (index * this.StepValue[j - 1]);
                }

                return returnValue;
            }

            /// <summary>
            /// The apply.
            /// </summary>
            /// <param name="shape">
            /// The shape.
            /// </param>
            /// <param name="index">
            /// The index.
            /// </param>
            public override void Apply(ref Shape shape, int index)
            {
                // The loop goes over the copy's own handle count, which must not be more than the
                // length of the start array.
                var n = shape.Adjustments;
                for (var i = 1; i <= n.Count; i++)
                {
                    n[i] = this.StartValue[i - 1] + (index * this.StepValue[i - 1]);
                }
            }

            #endregion
        }
    }
}
