/*
 * Groups the six shadow properties a shape tween can interpolate: color, transparency, size, blur
 * and the X and Y offsets. The constructor fills Children with one item of each nested type.
 * GetIsEnabled switches the group on only when both the start shape and the end shape show a
 * shadow. Each numeric item copies its start and end values from the two shapes' ShadowFormat in
 * SetTweenShape, and Apply writes the value for a given index back to the target's shadow. Apply
 * takes no start or end shape, so it can only work from values the item already holds, such as
 * those SetTweenShape stored. The color item only supplies the shadow's ForeColor and leaves the
 * rest to TweenItemWithColor.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Office.Core;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 阴影补间动画组
    /// </summary>
    public class ShadowTweenGroup : TweenGroup
    {
        /// <summary>
        /// 构造方法， 添加阴影颜色、透明度、大小、模糊、偏移 属性
        /// </summary>
        public ShadowTweenGroup() : base(GroupType.Shadow)
        {
            // The six items go in a fixed order: color, transparency, size, blur, offset X, offset
            // Y. Because this is an ObservableCollection, anything bound to Children is notified
            // of later additions or removals.
            this.Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Color(),
                new Transparency(),
                new Size(),
                new Blur(),
                new OffsetX(),
                new OffsetY(),
            });
        }

        /// <summary>
        /// The group is enabled only when both shapes report Shadow.Visible as msoTrue. For
        /// example, a visible start shadow with a hidden end shadow gives false, and so does any
        /// other tri-state value on either side.
        /// </summary>
        protected override bool GetIsEnabled(Shape startShape, Shape endShape)
        {
            try
            {
                // The && short-circuits, so the end shape's shadow is read only when the start
                // shadow is visible.
                return startShape.Shadow.Visible == MsoTriState.msoTrue && endShape.Shadow.Visible == MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                // Any exception raised while reading either shape's shadow, such as a COM error,
                // becomes false, so the group is disabled instead of failing the caller.
                return false;
            }
        }

        /// <summary>
        /// 阴影补间动画组 - 颜色
        /// </summary>
        public class Color : TweenItemWithColor
        {
            /// <summary>
            /// 构造方法，设置属性类型为：阴影颜色
            /// </summary>
            public Color() : base(PropertyType.ShadowColor)
            {
            }

            /// <summary>
            /// 获得 PowerPoint.ColorFormat 阴影颜色对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <returns>阴影颜色</returns>
            protected override object GetColorFormat(Shape shape)
            {
                // The shadow's foreground color is the only shadow-specific input to the inherited
                // color tween. It is returned as object to match the base signature.
                return shape.Shadow.ForeColor;
            }
        }

        /// <summary>
        /// 阴影补间动画组 - 透明度
        /// </summary>
        public class Transparency : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法， 设置属性类型为：阴影透明度
            /// </summary>
            public Transparency() : base(PropertyType.ShadowTransparency)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                // Both null checks come before any assignment, so a null shape leaves StartValue
                // and EndValue as they were. The exception message is only the parameter name.
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // Both values are a snapshot of the shapes taken at this moment. Later edits to
                // either shape are not seen until SetTweenShape runs again.
                this.StartValue = startShape.Shadow.Transparency;
                this.EndValue = endShape.Shadow.Transparency;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref Shape shape, int index)
            {
                // The tween value for this index is written straight to the target's shadow. The
                // float cast is there because ShadowFormat.Transparency is a single-precision
                // property.
                shape.Shadow.Transparency = (float)GetTweenValue(index);
            }
        }

        /// <summary>
        /// 阴影补间动画组 - 大小(缩放百分比)
        /// </summary>
        public class Size : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：阴影大小
            /// </summary>
            public Size() : base(PropertyType.ShadowSize)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // As with Transparency, these are snapshots of Shadow.Size taken when this method
                // runs.
                this.StartValue = startShape.Shadow.Size;
                this.EndValue = endShape.Shadow.Size;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref Shape shape, int index)
            {
                // Each call changes the shape at once through COM, so the target keeps the size of
                // whichever index was applied last.
                shape.Shadow.Size = (float)GetTweenValue(index);
            }
        }

        /// <summary>
        /// 阴影补间动画组 - 模糊
        /// </summary>
        public class Blur : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：阴影模糊
            /// </summary>
            public Blur() : base(PropertyType.ShadowBlur)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // The blur of both shapes is read only after both null checks have passed.
                this.StartValue = startShape.Shadow.Blur;
                this.EndValue = endShape.Shadow.Blur;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary> 
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref Shape shape, int index)
            {
                // The interpolated blur is narrowed to float to fit ShadowFormat.Blur.
                shape.Shadow.Blur = (float)GetTweenValue(index);
            }
        }

        /// <summary>
        /// 阴影补间动画组 - X轴间距
        /// </summary>
        public class OffsetX : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：阴影X轴偏移
            /// </summary>
            public OffsetX() : base(PropertyType.ShadowOffsetX)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // Offsets may be negative when the shadow sits left of the shape, and both are
                // stored as read.
                this.StartValue = startShape.Shadow.OffsetX;
                this.EndValue = endShape.Shadow.OffsetX;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref Shape shape, int index)
            {
                // Only the horizontal offset changes here; the vertical offset is set by the
                // separate OffsetY item.
                shape.Shadow.OffsetX = (float)GetTweenValue(index);
            }
        }

        /// <summary>
        /// 阴影补间动画组 - Y轴偏移
        /// </summary>
        public class OffsetY : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：阴影Y轴偏移
            /// </summary>
            public OffsetY() : base(PropertyType.ShadowOffsetY)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(Shape startShape, Shape endShape)
            {
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                // Same snapshot rule as OffsetX, applied to the vertical offset.
                this.StartValue = startShape.Shadow.OffsetY;
                this.EndValue = endShape.Shadow.OffsetY;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref Shape shape, int index)
            {
                // The float cast matches ShadowFormat.OffsetY, which is single-precision.
                shape.Shadow.OffsetY = (float)GetTweenValue(index);
            }
        }
    }
}
