/*
 * Describes how one adjustment handle of a shape type is edited: which handle index, its default,
 * bounds, step, display format and value type. Every field is readonly, so an instance does not
 * change after construction. The view model reads DefaultValue when resetting and Index to choose
 * the handle to read and write.
 */
using Microsoft.Office.Core;

namespace garriTra.Plugins.AdjustmentsEditor.Models
{
    /// <summary>
    /// 调整器的预设值
    /// </summary>
    public class AdjustmentPresetValue
    {
        private readonly double _defaultValue;

        /// <summary>
        /// 获取默认值
        /// </summary>
        public double DefaultValue => _defaultValue;

        private readonly int _index;

        /// <summary>
        /// 1-based handle position in a shape's Adjustments collection.
        /// </summary>
        public int Index => _index;

        private readonly MsoAutoShapeType _autoShapeType;

        /// <summary>
        /// AutoShape类型
        /// </summary>
        public MsoAutoShapeType AutoShapeType => _autoShapeType;

        private readonly double _minimumValue;

        /// <summary>
        /// 最小值
        /// </summary>
        public double MinimumValue => _minimumValue;

        private readonly double _maximumValue;
        /// <summary>
        /// 最大值
        /// </summary>
        public double MaximumValue => _maximumValue;

        /// <summary>
        /// Step size, e.g. 0.001 for the generic connector preset.
        /// </summary>
        private readonly double _interval;

        /// <summary>
        /// 间距
        /// </summary>
        public double Interval => _interval;

        private readonly string _stringFormat;
        /// <summary>
        /// 字符串格式
        /// </summary>
        public string StringFormat => _stringFormat;

        private readonly AdjustmentValueType _adjustmentValueType;
        public AdjustmentValueType AdjustmentValueType => _adjustmentValueType;

        public AdjustmentPresetValue(MsoAutoShapeType autoShapeType, int index, AdjustmentValueType adjustmentValueType, double defaultValue, double minimumValue, double maximumValue, double interval)
        {
            _autoShapeType = autoShapeType;
            _index = index;
            _minimumValue = minimumValue;
            _maximumValue = maximumValue;
            _interval = interval;
            _defaultValue = defaultValue;
            _adjustmentValueType = adjustmentValueType;
            // Every preset displays three decimals, e.g. 0.5 shows as 0.500. The format is not a
            // constructor parameter.
            _stringFormat = "{0:0.000}";
        }
    }
}
