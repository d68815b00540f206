using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// One blendable property. SetTweenShape and SetTweenCount must both run before Apply or
    /// GetTweenValue can give a step value.
    /// </summary>
    public interface ITweenItem
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        PropertyType Property { get; }

        /// <summary>
        /// 该属性是否启用
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// 设置计算的起始、终点形状的属性
        /// </summary>
        /// <param name="startShape">起始形状</param>
        /// <param name="endShape">终点形状</param>
        void SetTweenShape(Shape startShape, Shape endShape);

        /// <summary>
        /// 设置补间动画数量
        /// </summary>
        /// <param name="tweenCount">补间动画数量</param>
        void SetTweenCount(int tweenCount);

        /// <summary>
        /// 根据补间索引，获取补间值，并应用到形状上
        /// </summary>
        /// <param name="shape">待设置属性的形状</param>
        /// <param name="index">当前第几个动画</param>
        void Apply(ref Shape shape, int index);
    }

    /// <summary>
    /// 单个属性大组中的子项，如：Fill组（IncrementalFillItem、FillColorItem）或行线组（IncrementalLineItem、LineColorItem）
    /// </summary>
    public interface ITweenItem<out TIn, out TOut> : ITweenItem
    {
        /// <summary>
        /// 属性的起始值
        /// </summary>
        TIn StartValue { get; }

        /// <summary>
        /// 属性的结束值
        /// </summary>
        TIn EndValue { get; }

        /// <summary>
        /// 属性的步进值
        /// </summary>
        TIn StepValue { get; }

        /// <summary>
        /// 根据补间索引，获取补间的属性值
        /// </summary>
        /// <param name="index">当前第几个动画</param>
        TOut GetTweenValue(int index);
    }
}
