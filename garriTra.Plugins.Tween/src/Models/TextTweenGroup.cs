/*
 * Tweens a shape's text between a start shape and an end shape using two items, font size and font
 * color, both taken from the font of the whole TextRange in the text frame. Size reads both font
 * sizes into StartValue and EndValue, and Apply writes GetTweenValue(index) back. Color only names
 * the font's Color object.
 */
using garriTra.Plugins.ShapeProperties.Shared;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    public class TextTweenGroup : TweenGroup
    {
        public TextTweenGroup() : base(GroupType.Text)
        {
            Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Size(),
                new Color()
            });
        }

        public class Size : TweenItemWithNumber
        {
            /// <inheritdoc />
            public Size() : base(PropertyType.TextSize)
            {
            }

            /// <inheritdoc />
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // The font of the full text range is used, so sizes are read from the text as a
                // whole, not from single runs.
                Font startFont = startShape.TextFrame.TextRange.Font;
                Font endFont = endShape.TextFrame.TextRange.Font;
                StartValue = startFont.Size;
                EndValue = endFont.Size;
            }

            /// <inheritdoc />
            public override void Apply(ref Shape shape, int index)
            {
                // Setting Size on the whole TextRange gives every character of the target shape
                // the same size.
                shape.TextFrame.TextRange.Font.Size = GetTweenValue(index);
            }
        }

        public class Color : TweenItemWithColor
        {
            /// <inheritdoc />
            public Color() : base(PropertyType.TextColor)
            {
            }

            /// <inheritdoc />
            protected override object GetColorFormat(Shape shape)
            {
                return shape.TextFrame.TextRange.Font.Color;
            }
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            // Unlike the other groups, this check has no try/catch, so an exception from reading
            // HasTextFrame reaches the caller. A shape without a text frame on either side gives
            // false.
            return startShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue
                && endShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue;
        }
    }
}
