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
    /// The soft edge tween group.
    /// </summary>
    public class SoftEdgeTweenGroup : TweenGroup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftEdgeTweenGroup"/> class.
        /// </summary>
        public SoftEdgeTweenGroup()
            : base(GroupType.SoftEdge)
        {
            // Only the radius is blended; the soft edge type stays as it is on the copy.
            this.Children = new ObservableCollection<ITweenItem>(new List<ITweenItem> { new Radius() });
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
                // Both shapes need a soft edge type other than None; if reading fails, the group
                // is disabled.
                return startShape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone &&
                       endShape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// The soft edge radius.
        /// </summary>
        public class Radius : TweenItemWithNumber
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Radius"/> class.
            /// </summary>
            public Radius()
                : base(PropertyType.SoftEdgeRadius)
            {
            }

            #endregion

            #region Public Methods and Operators

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Radius values from the two shapes; the copy gets the blended radius at each
                // step.
                this.StartValue = startShape.SoftEdge.Radius;
                this.EndValue = endShape.SoftEdge.Radius;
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
                // Setting the radius on the copy for this step.
                shape.SoftEdge.Radius = this.GetTweenValue(index);
            }

            #endregion
        }
    }
}
