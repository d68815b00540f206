using System.Collections.Generic;
using System.Windows;

namespace garriTra.Themes.Core.Controls
{
    /// <summary>
    /// Abstraction over a panel so keyboard helpers do not depend on its concrete type.
    /// DesiredSizeAt measures the item at that index; index must lie within Children.
    /// </summary>
    public interface IPanelHelper
    {
        /// <summary>
        /// 转换真实的窗格Panel
        /// </summary>
        System.Collections.IList Children { get; }

        /// <summary>
        /// 窗格宽
        /// </summary>
        double Width { get; }

        /// <summary>
        /// 窗格高
        /// </summary>
        double Height { get; }

        /// <summary>
        /// 循环指定索引的项目，调用其MeasureOverride方法，并返回目标大小
        /// </summary>
        /// <param name="index">指定索引</param>
        Size DesiredSizeAt(int index);

        /// <summary>
        /// 获取布局使用的区域
        /// </summary>
        Rect GetLayoutSlot(FrameworkElement item);
    }
}
