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
    /// The basic tween group.
    /// </summary>
    public class BasicTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicTweenGroup"/> class.
        /// </summary>
        public BasicTweenGroup()
            : base(GroupType.Base)
        {
            // Order matters: Left and Top are set before Rotation, and for lines Rotation then
            // shifts Left and Top again, so Rotation must come after them.
            this.Children =
                new ObservableCollection<ITweenItem>(
                    new List<ITweenItem> { new Left(), new Top(), new Height(), new Width(), new Rotation() });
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
            // Position, size and rotation exist on every shape, so this group is always enabled.
            return true;
        }

        /// <summary>
        /// Determines whether the shape is a line or a connector.
        /// </summary>
        /// <param name="shape">
        /// The shape.
        /// </param>
        /// <returns>
        /// True if the shape is a line or a connector.
        /// </returns>
        private static bool IsLineOrConnector(Shape shape)
        {
            // Connectors count as lines only when they are autoshapes with Connector on and a
            // mixed autoshape type; && binds tighter than ||.
            return shape.Type == MsoShapeType.msoLine || shape.Type == MsoShapeType.msoAutoShape && shape.Connector == MsoTriState.msoTrue && shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed;
        }

        #endregion

        /// <summary>
        /// The height.
        /// </summary>
        public class Height : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Height"/> class.
            /// </summary>
            public Height()
                : base(PropertyType.BaseHeight)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Height and Width are read as they are; for lines, Rotation later changes them
                // again on each step.
                this.StartValue = startShape.Height;
                this.EndValue = endShape.Height;
            }

            /// <inheritdoc />
            public override void SetTweenCount(int tweenNum)
            {
                // Division by the step count: with a height of 100 to 200 and 10 steps, each step
                // adds 10. Zero steps gives infinity or NaN.
                this.StepValue = (this.EndValue - this.StartValue) / tweenNum;
            }

            #endregion

            #region Methods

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
                // For lines, Rotation runs after this and resets the height from the angle.
                shape.Height = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The width.
        /// </summary>
        public class Width : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Width"/> class.
            /// </summary>
            public Width()
                : base(PropertyType.BaseWidth)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Width has no SetTweenCount override here, unlike Height, so its step size comes
                // from the base class.
                this.StartValue = startShape.Width;
                this.EndValue = endShape.Width;
            }

            #endregion

            #region Methods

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
                shape.Width = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The left position.
        /// </summary>
        public class Left : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Left"/> class.
            /// </summary>
            public Left()
                : base(PropertyType.BaseLeft)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Rotation works out its start and end values from the shape's flips, so the flip
                // state is the one from before tweening.
                this.StartValue = startShape.Left;
                this.EndValue = endShape.Left;

                // Only lines and connectors are adjusted; for other shapes Left is the plain
                // bounding-box left.
                if (!IsLineOrConnector(startShape))
                {
                    return;
                }

                // A flipped line starts at the right edge of its box, so adding the width makes
                // the value the left end point it starts from. Example: left 50, width 30, flipped
                // gives 80.
                if (startShape.HorizontalFlip == MsoTriState.msoTrue)
                {
                    this.StartValue += startShape.Width;
                }

                if (endShape.HorizontalFlip == MsoTriState.msoTrue)
                {
                    // The end shape is adjusted by its own flip, even when the start shape is a
                    // line and the end shape is not.
                    this.EndValue += endShape.Width;
                }
            }

            #endregion

            #region Methods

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
                // For lines, DoFlip in Rotation later subtracts the width again when the copy is
                // flipped horizontally.
                shape.Left = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The top position.
        /// </summary>
        public class Top : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Top"/> class.
            /// </summary>
            public Top()
                : base(PropertyType.BaseTop)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Same as Left, but on the vertical axis, using VerticalFlip and Height.
                this.StartValue = startShape.Top;
                this.EndValue = endShape.Top;

                if (!IsLineOrConnector(startShape))
                {
                    return;
                }

                if (startShape.VerticalFlip == MsoTriState.msoTrue)
                {
                    // Example: top 40, height 20, flipped vertically gives 60, the line's start
                    // point.
                    this.StartValue += startShape.Height;
                }

                if (endShape.VerticalFlip == MsoTriState.msoTrue)
                {
                    this.EndValue += endShape.Height;
                }
            }

            #endregion

            #region Methods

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

                // For lines, DoFlip later subtracts the height when the copy is flipped
                // vertically.
                shape.Top = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The rotation.
        /// </summary>
        public class Rotation : TweenItemWithNumber
        {
            #region Fields

            /// <summary>
            /// The needed to decrement position.
            /// </summary>
            private bool neededDecrementPositionOnApply;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Rotation"/> class.
            /// </summary>
            public Rotation()
                : base(PropertyType.BaseRotation)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenCount(int tweenCount)
            {
                // The difference is taken along the shorter way round the circle. Example: 350 to
                // 10 gives d = -340, which becomes +20, so the step is 2 for 10 steps.
                double d = this.EndValue - this.StartValue;
                if (Math.Abs(d) > 180)
                {
                    d = 360 - Math.Abs(this.EndValue - this.StartValue);
                    if (this.StartValue < this.EndValue)
                    {
                        // When start is below end, the shorter way goes down. Example: 10 to 350
                        // gives -20.
                        d *= -1;
                    }

                }

                // A step count of zero gives an infinite or NaN step.
                this.StepValue = d / tweenCount;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The calculate start value.
            /// </summary>
            /// <param name="shape">
            /// The shape.
            /// </param>
            /// <returns>
            /// The calculate start value.
            /// </returns>
            private float CalculateRotation(Shape shape)
            {
                // For ordinary shapes the rotation property is used directly; lines instead get an
                // angle from the shape of their box and their flips.
                if (!this.neededDecrementPositionOnApply)
                {
                    return shape.Rotation;
                }

                // Angle of the box diagonal, in degrees. A zero width counts as 90 so there is no
                // division by zero. Example: height 100, width 100 gives 45.
                double d = shape.Width == 0 ? 90 : Math.Atan(shape.Height / shape.Width) * 180 / Math.PI;

                bool isHorizontalFlip = shape.HorizontalFlip == MsoTriState.msoTrue;
                bool isVerticalFlip = shape.VerticalFlip == MsoTriState.msoTrue;

                if (isHorizontalFlip && !isVerticalFlip)
                {
                    // Each flip combination puts the line's direction in a different quarter;
                    // these cases undo the mapping used in DoFlip.
                    d = 270 - d;
                }
                else if (!isHorizontalFlip && isVerticalFlip)
                {
                    d = 90 - d;
                }
                else if (isHorizontalFlip && isVerticalFlip)
                {
                    d = 270 + d;
                }
                else
                {
                    // No flips: a line of angle d from horizontal maps to d + 90. Example: 45
                    // gives 135.
                    d += 90;
                }

                // Result is in [90, 360] but is not wrapped, so 360 can come from the both-flips
                // case.
                return (float)d;
            }

            /// <summary>
            /// The does flip.
            /// </summary>
            /// <param name="shape">
            /// The shape.
            /// </param>
            /// <param name="value">
            /// The value.
            /// </param>
            private void DoFlip(Shape shape, float value)
            {
                // For ordinary shapes only Rotation is set; size and flips stay as Width and
                // Height gave them.
                if (!this.neededDecrementPositionOnApply)
                {
                    shape.Rotation = value;
                    return;
                }

                // For lines the length stays the same, so the diagonal of the box is kept and
                // split into a new width and height at the step's angle.
                double diagonal = Math.Sqrt((shape.Width * shape.Width) + (shape.Height * shape.Height));

                double angle = value / 180 * Math.PI;

                // Example: diagonal 100 at 135 degrees gives a width of about 70.7 and a height of
                // about 70.7.
                shape.Width = (float)(diagonal * Math.Abs(Math.Sin(angle)));
                shape.Height = (float)(Math.Abs(Math.Cos(angle)) * diagonal);

                // The angle is wrapped into [0, 360) once in each direction; it assumes steps stay
                // within one turn of that range.
                if (value < 0)
                {
                    value += 360;
                }

                if (value >= 360)
                {
                    value -= 360;
                }


                // A value of exactly 0 matches no case, so the flips stay as they are.
                if (value > 0 && value < 90)
                {
                    SetFlips(MsoTriState.msoFalse, MsoTriState.msoTrue, shape);
                }
                else if (value >= 90 && value < 180)
                {
                    SetFlips(MsoTriState.msoFalse, MsoTriState.msoFalse, shape);
                }
                else if (value >= 180 && value < 270)
                {
                    SetFlips(MsoTriState.msoTrue, MsoTriState.msoFalse, shape);
                }
                else if (value >= 270 && value < 360)
                {
                    SetFlips(MsoTriState.msoTrue, MsoTriState.msoTrue, shape);
                }

                // Flipping does not move the box, so the top is moved up by the new height. This
                // undoes the height that Top added for flipped lines.
                if (shape.VerticalFlip == MsoTriState.msoTrue)
                {
                    shape.Top -= shape.Height;
                }

                if (shape.HorizontalFlip == MsoTriState.msoTrue)
                {
                    // Same correction on the horizontal axis, to match Left.
                    shape.Left -= shape.Width;
                }
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Must be set before CalculateRotation runs, because that method reads this flag.
                this.neededDecrementPositionOnApply = IsLineOrConnector(startShape);

                this.StartValue = this.CalculateRotation(startShape);
                this.EndValue = this.CalculateRotation(endShape);
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                // The value can fall outside [0, 360), because the shortest-path step can go below
                // 0 or past 360; DoFlip wraps it for lines.
                var currentValue = this.GetTweenValue(index);

                this.DoFlip(shape, currentValue);
            }

            /// <summary>
            /// The horizontal and vertical flip.
            /// </summary>
            /// <param name="h">
            /// The h.
            /// </param>
            /// <param name="v">
            /// The v.
            /// </param>
            /// <param name="shape">
            /// The shape.
            /// </param>
            internal static void SetFlips(MsoTriState h, MsoTriState v, Shape shape)
            {
                // Flip toggles the flip state, so it is called only when the current state differs
                // from the target.
                if (shape.HorizontalFlip != h)
                {
                    shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                }

                if (shape.VerticalFlip != v)
                {
                    shape.Flip(MsoFlipCmd.msoFlipVertical);
                }
            }

            #endregion
        }
    }
}
