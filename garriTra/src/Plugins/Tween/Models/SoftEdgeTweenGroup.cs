/*
 * Tweens a single property, the soft-edge radius, between two PowerPoint shapes. The group's only
 * child is a Radius item. GetIsEnabled switches the group on only when both shapes have a soft
 * edge. Radius copies the two shapes' radii in SetTweenShape and writes the value for each index
 * back to the target in Apply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 柔滑边缘补间动画组
    /// </summary>
    public class SoftEdgeTweenGroup : TweenGroup
    {
        /// <summary>
        /// 构造方法，添加柔化边缘半径属性
        /// </summary>
        public SoftEdgeTweenGroup() : base(GroupType.SoftEdge)
        {
            // The collection holds exactly one item, the radius.
            this.Children = new ObservableCollection<ITweenItem>(new List<ITweenItem>()
            {
                new Radius()
            });
        }

        /// <summary>
        /// Both shapes need a soft edge type other than msoSoftEdgeTypeNone. If either side is
        /// none, or reading SoftEdge throws, the group is disabled and returns false.
        /// </summary>
        protected override bool GetIsEnabled(PowerPoint.Shape startShape, PowerPoint.Shape endShape)
        {
            try
            {
                return startShape.SoftEdge.Type != Microsoft.Office.Core.MsoSoftEdgeType.msoSoftEdgeTypeNone && endShape.SoftEdge.Type != Microsoft.Office.Core.MsoSoftEdgeType.msoSoftEdgeTypeNone;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 柔滑边缘补间动画组 - 柔化边缘半径
        /// </summary>
        public class Radius : TweenItemWithNumber
        {
            /// <summary>
            /// 构造方法，设置属性类型为：柔化边缘半径
            /// </summary>
            public Radius() : base(PropertyType.SoftEdgeRadius)
            {
            }

            /// <summary>
            /// 设置 TweenItemWithNumber 补间动画数值类属性的起始、结束动画数值(StartValue&EndValue)
            /// </summary>
            /// <param name="startShape">起始对象</param>
            /// <param name="endShape">结束对象</param>
            public override void SetTweenShape(PowerPoint.Shape startShape, PowerPoint.Shape endShape)
            {
                // Nulls are rejected before either radius is read, so a failed call leaves the
                // stored values unchanged.
                if (startShape == null)
                {
                    throw new NullReferenceException(nameof(startShape));
                }

                if (endShape == null)
                {
                    throw new NullReferenceException(nameof(endShape));
                }

                this.StartValue = startShape.SoftEdge.Radius;
                this.EndValue = endShape.SoftEdge.Radius;
            }

            /// <summary>
            /// 将补间动画应用于目标对象
            /// </summary>
            /// <param name="shape">目标对象</param>
            /// <param name="index">补间动画进度的下标</param>
            public override void Apply(ref PowerPoint.Shape shape, int index)
            {
                // The float cast fits SoftEdgeFormat.Radius, which takes a single-precision value.
                shape.SoftEdge.Radius = (float)this.GetTweenValue(index);
            }
        }
    }
}
