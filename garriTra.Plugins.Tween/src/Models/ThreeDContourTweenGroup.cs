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
    /// 3D contour tween group.
    /// </summary>
    public class ThreeDContourTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDContourTweenGroup"/> class.
        /// </summary>
        public ThreeDContourTweenGroup()
            : base(GroupType.ThreeDContour)
        {
            // Colour is listed before width, so the contour colour is applied first on each copy.
            this.Children =
                new ObservableCollection<ITweenItem>(
                    new List<ITweenItem> { new ContourColor(), new ContourWidth() });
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
            // Any failure while reading ThreeD, for example on a shape type without 3D support,
            // makes the group disabled instead of throwing.
            try
            {
                // Contour blending needs 3D visible on both the start and end shapes.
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
        /// The three d contour width.
        /// </summary>
        public class ContourWidth : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ContourWidth"/> class.
            /// </summary>
            public ContourWidth()
                : base(PropertyType.ThreeDContourWidth)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Width is read from the 3D format; the step size is worked out from these two
                // values.
                this.StartValue = startShape.ThreeD.ContourWidth;
                this.EndValue = endShape.ThreeD.ContourWidth;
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

                // The value for this step is written straight to the copy's 3D contour width.
                shape.ThreeD.ContourWidth = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The three d contour color.
        /// </summary>
        public class ContourColor : TweenItemWithColor
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ContourColor"/> class.
            /// </summary>
            public ContourColor()
                : base(PropertyType.ThreeDContourColor)
            {
            }

            #endregion

            #region Methods

            /// <summary>
            /// The get color format.
            /// </summary>
            /// <param name="shape">
            /// The shape.
            /// </param>
            /// <returns>
            /// The color format.
            /// </returns>
            protected override object GetColorFormat(Shape shape)
            {
                // Colour blending itself is done by TweenItemWithColor; this only says which
                // colour format to read and write.
                return shape.ThreeD.ContourColor;
            }

            #endregion
        }
    }
}
