using System.Collections.ObjectModel;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// One group of related properties blended together. Calls are expected in order:
    /// SetTweenShape, then GenerateTweenValue, then Apply for each step, because Apply reads the
    /// values built by the earlier calls.
    /// </summary>
    public interface ITweenGroup
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// 管理属性集合类型
        /// </summary>
        GroupType Group { get; }

        /// <summary>
        /// 管理的属性集合
        /// </summary>
        ObservableCollection<ITweenItem> Children { get; }

        /// <summary>
        /// 设置计算的起始、终点形状的属性
        /// </summary>
        /// <param name="startShape">起始形状</param>
        /// <param name="endShape">终点形状</param>
        void SetTweenShape(Shape startShape, Shape endShape);

        /// <summary>
        /// 根据补间动画数量，生成补间值
        /// </summary>
        /// <param name="tweenCount">补间动画数量</param>
        void GenerateTweenValue(int tweenCount);

        /// <summary>
        /// 设置形状属性
        /// </summary>
        /// <param name="shape">设置的形状</param>
        /// <param name="index">当前第几个动画</param>
        void Apply(ref Shape shape, int index);
    }
}
