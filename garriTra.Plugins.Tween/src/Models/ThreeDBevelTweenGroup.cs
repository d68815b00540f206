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
    /// 3D bevel tween group.
    /// </summary>
    public class ThreeDBevelTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDBevelTweenGroup"/> class.
        /// </summary>
        public ThreeDBevelTweenGroup()
            : base(GroupType.ThreeDBevel)
        {
            // Order of the children fixes the order in which the four bevel values are read from
            // the start and end shapes and applied to each step.
            this.Children =
                new ObservableCollection<ITweenItem>(
                    new List<ITweenItem>
                        {
                            new BevelTopInset(),
                            new BevelTopDepth(),
                            new BevelBottomInset(),
                            new BevelBottomDepth()
                        });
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
            // Reading ThreeD can throw for shapes that have no 3D format, so any failure disables
            // the group instead of stopping the tween.
            try
            {
                // Both shapes must have 3D visible; if either is off, none of the bevel values are
                // blended.
                return startShape.ThreeD.Visible == MsoTriState.msoTrue
                       && endShape.ThreeD.Visible == MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// The three d bevel top inset.
        /// </summary>
        public class BevelTopInset : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BevelTopInset"/> class.
            /// </summary>
            public BevelTopInset()
                : base(PropertyType.ThreeDBevelTopInset)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Start and end values are read once here; each step's value then comes from
                // GetTweenValue, so the shapes are not read again per step.
                this.StartValue = startShape.ThreeD.BevelTopInset;
                this.EndValue = endShape.ThreeD.BevelTopInset;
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

                // Index selects the step; index 0 gives the start value, and larger indexes move
                // toward the end value by the step size.
                shape.ThreeD.BevelTopInset = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The three d bevel top depth.
        /// </summary>
        public class BevelTopDepth : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BevelTopDepth"/> class.
            /// </summary>
            public BevelTopDepth()
                : base(PropertyType.ThreeDBevelTopDepth)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Depth is read separately from inset so each can be blended on its own when only
                // one is checked.
                this.StartValue = startShape.ThreeD.BevelTopDepth;
                this.EndValue = endShape.ThreeD.BevelTopDepth;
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

                // Set for each generated copy; a failure here is not caught, unlike the enabled
                // check.
                shape.ThreeD.BevelTopDepth = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The three d bevel bottom inset.
        /// </summary>
        public class BevelBottomInset : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BevelBottomInset"/> class.
            /// </summary>
            public BevelBottomInset()
                : base(PropertyType.ThreeDBevelBottomInset)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Bottom bevel values are read the same way as the top ones, from the 3D format of
                // each shape.
                this.StartValue = startShape.ThreeD.BevelBottomInset;
                this.EndValue = endShape.ThreeD.BevelBottomInset;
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

                // Written to the copy passed in for this step; the start and end shapes are not
                // changed.
                shape.ThreeD.BevelBottomInset = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The three d bevel bottom depth.
        /// </summary>
        public class BevelBottomDepth : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BevelBottomDepth"/> class.
            /// </summary>
            public BevelBottomDepth()
                : base(PropertyType.ThreeDBevelBottomDepth)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                this.StartValue = startShape.ThreeD.BevelBottomDepth;
                this.EndValue = endShape.ThreeD.BevelBottomDepth;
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

                // Last of the four bevel children, so it is applied after the other three on each
                // copy.
                shape.ThreeD.BevelBottomDepth = this.GetTweenValue(index);
            }

            #endregion
        }
    }
}
