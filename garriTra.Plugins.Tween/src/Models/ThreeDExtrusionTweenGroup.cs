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
    /// 3D extrusion tween group.
    /// </summary>
    public class ThreeDExtrusionTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDExtrusionTweenGroup"/> class.
        /// </summary>
        public ThreeDExtrusionTweenGroup()
            : base(GroupType.ThreeDExtrusion)
        {
            // Depth is listed before colour, so on each copy the depth is set before the extrusion
            // colour.
            this.Children =
                new ObservableCollection<ITweenItem>(
                    new List<ITweenItem> { new ExtrusionDepth(), new ExtrusionColor() });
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
            // Reading ThreeD can throw on shapes without 3D support; that case turns the group
            // off.
            try
            {
                // Extrusion is blended only when both shapes show 3D.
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
        /// The three d extrusion depth.
        /// </summary>
        public class ExtrusionDepth : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ExtrusionDepth"/> class.
            /// </summary>
            public ExtrusionDepth()
                : base(PropertyType.ThreeDExtrusionDepth)
            {
                // Unchecked by default, so extrusion depth is blended only when the user checks
                // it.
                this.IsChecked = false;
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Extrusion depth comes from ThreeD.Depth, which has no extrusion prefix in its
                // name.
                this.StartValue = startShape.ThreeD.Depth;
                this.EndValue = endShape.ThreeD.Depth;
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
                // Depth for this step is written to the copy of the shape.
                shape.ThreeD.Depth = this.GetTweenValue(index);
            }

            #endregion
        }

        /// <summary>
        /// The three d extrusion color.
        /// </summary>
        public class ExtrusionColor : TweenItemWithColor
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ExtrusionColor"/> class.
            /// </summary>
            public ExtrusionColor()
                : base(PropertyType.ThreeDExtrusionColor)
            {
                // Also unchecked by default, like extrusion depth.
                this.IsChecked = false;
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
                // The extrusion colour format is read for both shapes and written for each step by
                // the base class.
                return shape.ThreeD.ExtrusionColor;
            }

            #endregion
        }
    }
}
