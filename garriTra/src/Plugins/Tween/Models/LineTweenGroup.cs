
/*
 * Models a shape's outline as a tween group of line weight, line color and line transparency. The
 * constructor creates the three child items. GetIsEnabled allows the group only when both the
 * start shape and the end shape show their outline. The numeric items copy start and end values
 * from the two shapes in SetTweenShape, then Apply writes the GetTweenValue result for an index
 * onto a target shape's Line. The color item supplies only the line's ForeColor.
 */
using System;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class LineTweenGroup : TweenGroup
    {
        #region Methods

        public LineTweenGroup() : base(GroupType.Line)
        {
            // The order here is the order of Children: weight first, then color, then
            // transparency.
            this.Children = new ObservableCollection<ITweenItem>(new System.Collections.Generic.List<ITweenItem>()
            {
                new Weight(),
                new Color(),
                new Transparency()
            });
        }

        protected override bool GetIsEnabled(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
        {
            try
            {
                // Both outlines must be exactly msoTrue. msoFalse or msoTriStateMixed on either
                // shape disables the group, and so does any exception raised while reading Line.
                return startShape.Line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue
                    && endShape.Line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion

        #region Nested Classes

        public class Weight : TweenItemWithNumber
        {
            #region Methods

            public Weight() : base(PropertyType.LineWeight)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Line weight is in points. Example: a 1 pt start outline and a 4 pt end outline
                // give StartValue 1 and EndValue 4.
                StartValue = startShape.Line.Weight;
                EndValue = endShape.Line.Weight;
            }


            /// <summary>
            /// Only Line.Weight of the target shape changes; the ref parameter is never reassigned.
            /// </summary>
            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                shape.Line.Weight = GetTweenValue(index);
            }

            #endregion
        }

        public class Color : TweenItemWithColor
        {
            #region Methods

            public Color() : base(PropertyType.LineColor)
            {
            }

            /// <summary>
            /// Returns the outline's ForeColor rather than a number, leaving reading and writing to
            /// TweenItemWithColor.
            /// </summary>
            protected override object GetColorFormat(Microsoft.Office.Interop.PowerPoint.Shape shape)
            {
                return shape.Line.ForeColor;
            }

            #endregion
        }

        public class Transparency : TweenItemWithNumber
        {
            #region Methods

            public Transparency() : base(PropertyType.LineTransparency)
            {
            }

            public override void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape,
                Microsoft.Office.Interop.PowerPoint.Shape endShape)
            {
                if (startShape == null)
                    throw new NullReferenceException(nameof(startShape));
                if (endShape == null)
                    throw new NullReferenceException(nameof(endShape));
                // Captures line transparency from both shapes the same way Weight captures width.
                StartValue = startShape.Line.Transparency;
                EndValue = endShape.Line.Transparency;
            }

            public override void Apply(ref Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
            {
                // Overwrites only the outline transparency with the value for this index.
                shape.Line.Transparency = GetTweenValue(index);
            }

            #endregion
        }

        #endregion
    }
}
