/*
 * Maps a BindingValue's percentage onto one adjustment handle of each bound shape, interpolating
 * between a stored minimum and maximum. BindingItemWithAdjustmentParameter holds the handle index
 * and the range, and PopulateValue reads it each time a value arrives.
 */
using garriTra.Plugins.SmartDiagram;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;

using System;
using System.Runtime.Serialization;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    /// <summary>
    /// 调整参数文件类
    /// </summary>
    [DataContract]
    public class BindingItemWithAdjustmentParameter : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 值指针，指向图形的第几个调整属性
        /// </summary>
        [DataMember]
        public int Index
        {
            get { return _index; }
            set { Set(() => Index, ref _index, value); }
        }
        private int _index;

        /// <summary>
        /// 图形调整属性的最小值
        /// </summary>
        [DataMember]
        public Double MinimumValue
        {
            get { return _minimumValue; }
            set { Set(() => MinimumValue, ref _minimumValue, value); }
        }
        private Double _minimumValue;

        /// <summary>
        /// 图形调整属性的最大值
        /// </summary>
        [DataMember]
        public Double MaximumValue
        {
            get { return _maximumValue; }
            set { Set(() => MaximumValue, ref _maximumValue, value); }
        }
        private Double _maximumValue;
    }

    /// <summary>
    /// 绑定项——调整属性类
    /// </summary>
    public class BindingItemWithAdjustment : BindingItem<BindingItemWithAdjustmentParameter>
    {
        /// <summary>
        /// Marks the item as an adjustment binding that belongs to a value group.
        /// </summary>
        public BindingItemWithAdjustment()
        {
            this.Type = BindingItemType.Adjustment;
            this.ParentType = BindingGroupType.Value;
        }

        public override void PopulateValue(object value)
        {
            BindingItemWithAdjustmentParameter bindingParameter = this.BindingParameter;

            BindingValue bindingValue = value as BindingValue;
            if (bindingValue == null) { return; }

            double percent = bindingValue.PercentValue();

            // A zero percentage is replaced by 0.001, so a zero value lands just above
            // MinimumValue when the range is positive.
            if (percent.Equals(0d)) { percent = 0.001; }

            int number = bindingParameter.Index;
            // Linear interpolation: with MinimumValue 10, MaximumValue 50 and percent 0.5 the
            // result is 30; percent 0 becomes 0.001 and gives 10.04. The percentage is not clamped
            // here, so values outside 0 to 1 go past the range.
            double newValue = bindingParameter.MinimumValue + (bindingParameter.MaximumValue - bindingParameter.MinimumValue) * percent;

            // 依据调整参数批量修改绑定图形
            foreach (Shape shape in BindingShapes)
            {
                int adjustCount = shape.Adjustments.Count;
                // Adjustments are indexed from 1; shapes with no adjustments or fewer than Index
                // are skipped instead of failing.
                if (adjustCount > 0 && number > 0 && number <= adjustCount)
                {
                    shape.Adjustments[number] = (float)newValue;
                }
            }
        }
    }
}
