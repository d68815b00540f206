using System.Runtime.Serialization;

namespace garriTra.Plugins.SmartSelect.Models
{
    /// <summary>
    /// DataContract lets the selected style be serialized with saved settings.
    /// </summary>
    [DataContract]
    public enum SmartShapeStyle
    {
        /// <summary>
        /// 自动形状类型
        /// </summary>
        AutoShapeType,
        /// <summary>
        /// 填充类型
        /// </summary>
        FillType,
        /// <summary>
        /// 填充前景色
        /// </summary>
        FillForeColor,
        /// <summary>
        /// 线条颜色
        /// </summary>
        LineColor,
        /// <summary>
        /// 线条粗细
        /// </summary>
        LineWeight,
        /// <summary>
        /// 透明度
        /// </summary>
        Opacity,
        /// <summary>
        /// 文本颜色
        /// </summary>
        TextColor
    }
}
