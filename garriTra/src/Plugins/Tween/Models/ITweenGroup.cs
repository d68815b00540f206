using Microsoft.Office.Interop.PowerPoint;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// Call order is SetTweenShape, then GenerateTweenValue, then Apply for each index.
    /// </summary>
    public interface ITweenGroup
    {
        /// <summary>
        /// 启用用于计算补间值
        /// </summary>
        bool IsEnabled { get; }
        /// <summary>
        /// 所属组
        /// </summary>
        GroupType Group { get; }
        /// <summary>
        /// 成员属性
        /// </summary>
        ObservableCollection<ITweenItem> Children { get; }
        /// <summary>
        /// 设置补间形状
        /// </summary>
        void SetTweenShape(Shape startShape, Shape endShape);
        /// <summary>
        /// 生成补间值
        /// </summary>
        void GenerateTweenValue(int tweenCount);
        /// <summary>
        /// 应用至形状
        /// </summary>
        void Apply(ref Shape shape, int index);
    }
}
