namespace garriTra.Plugins.Tween.Models
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using garriTra.Plugins.ShapeProperties.Shared;

    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;

    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

    /// <summary>
    /// The fill tween group.
    /// </summary>
    public class FillTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FillTweenGroup"/> class.
        /// </summary>
        public FillTweenGroup()
            : base(GroupType.Fill)
        {
            // Colour is set before transparency on each copy.
            this.Children =
                new ObservableCollection<ITweenItem>(
                    new List<ITweenItem> { new Color(), new Transparency() });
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
            // Not wrapped in try/catch like the 3D groups, so an error while reading Fill
            // propagates.
            return startShape.Fill.Visible == MsoTriState.msoTrue && endShape.Fill.Visible  == MsoTriState.msoTrue;
        }

        #endregion

        /// <summary>
        /// The fill color.
        /// </summary>
        public class Color : TweenItemWithColor
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Color"/> class.
            /// </summary>
            public Color()
                : base(PropertyType.FillColor)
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
                // Only the foreground colour is blended; gradient or pattern stops are not.
                return shape.Fill.ForeColor;
            }

            #endregion
        }

        /// <summary>
        /// The fill transparency.
        /// </summary>
        public class Transparency : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Transparency"/> class.
            /// </summary>
            public Transparency()
                : base(PropertyType.FillTransparency)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Transparency runs from 0 (opaque) to 1; a linear blend between values in that
                // range stays in range.
                this.StartValue = startShape.Fill.Transparency;
                this.EndValue = endShape.Fill.Transparency;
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

                // Written to the copy's fill, whatever colour is set there.
                shape.Fill.Transparency = this.GetTweenValue(index);
            }

            #endregion
        }
    }
}
