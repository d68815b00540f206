/*
 * Tweens text between two shapes by font size and font color. GetIsEnabled requires a text frame
 * on both shapes. The Size item reads and writes the Font of each shape's whole TextRange, and the
 * Color item hands that font's color to TweenItemWithColor. Unlike the shadow and soft-edge
 * groups, the enabled check has no try/catch, so an exception from either shape reaches the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 文本补间动画组
    /// </summary>
    public class TextTweenGroup : TweenGroup
    {
        /// <summary>
        /// 构造方法，添加文字字号和颜色
        /// </summary>
        public TextTweenGroup() : base(GroupType.Text)
        {
            this.Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Size(),
                new Color(),
            });
        }

        /// <summary>
        /// Both shapes must report HasTextFrame as msoTrue. The &amp;&amp; skips the end shape when
        /// the start shape has no text frame.
        /// </summary>
        protected override bool GetIsEnabled(PowerPoint.Shape startShape, PowerPoint.Shape endShape)
        {
            return startShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue && endShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue;
        }

        /// <summary>
        /// 文本补间动画组 - 文字大小
        /// </summary>
        public class Size : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：文本大小
            /// </summary>
            public Size() : base(PropertyType.TextSize)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(PowerPoint.Shape startShape, PowerPoint.Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // The font comes from the TextRange that covers the whole text frame, so a single
                // size stands for all of each shape's text.
                PowerPoint.Font startFont = startShape.TextFrame.TextRange.Font;
                PowerPoint.Font endFont = endShape.TextFrame.TextRange.Font;

                this.StartValue = startFont.Size;

                this.EndValue = endFont.Size;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref PowerPoint.Shape shape, int index)
            {
                // Setting Font.Size on the whole TextRange gives every character of the target the
                // same size, whatever mix of sizes it had before. The float cast matches
                // Font.Size.
                shape.TextFrame.TextRange.Font.Size = (float)GetTweenValue(index);
            }
        }

        /// <summary>
        /// 文本补间动画组 - 文字颜色
        /// </summary>
        public class Color : TweenItemWithColor
        {
            /// <summary>
            /// 构造方法，设置属性类型为：文本颜色
            /// </summary>
            public Color() : base(PropertyType.TextColor)
            {
            }

            /// <summary>
            /// 获得颜色对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <returns>文本颜色</returns>
            protected override object GetColorFormat(PowerPoint.Shape shape)
            {
                // The color of the whole text range's font is the only text-specific input to the
                // inherited color tween. It is returned as object to match the base signature.
                return shape.TextFrame.TextRange.Font.Color;
            }
        }
    }
}
