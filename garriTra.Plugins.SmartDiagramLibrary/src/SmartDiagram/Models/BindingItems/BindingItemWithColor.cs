/*
 * Recolours the bound shapes from a BindingColor. For a theme colour, PopulateValue shifts the
 * brightness and the accent index by the offsets in BindingItemWithColorParameter, then applies
 * the resulting colour to the fill, line or text colour of each bound shape, as chosen by the
 * parameter's Type.
 */
using garriTra.Plugins.SmartDiagram;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using garriTra.Models.OfficeColor;

using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Microsoft.Office.Interop;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public class BindingItemWithColorParameter : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 在父图形的主题颜色索引基础调整值
        /// </summary>
        [DefaultValue(0)]
        [DataMember]
        public Double OffsetAccentColor
        {
            get { return _offsetAccentColor; }
            set { Set(() => OffsetAccentColor, ref _offsetAccentColor, value); }
        }
        private Double _offsetAccentColor;

        /// <summary>
        /// 图形亮度调整值
        /// </summary>
        [DefaultValue(0)]
        [DataMember]
        public Double OffsetBrightness
        {
            get { return _offsetBrightness; }
            set { Set(() => OffsetBrightness, ref _offsetBrightness, value); }
        }
        private Double _offsetBrightness;

        /// <summary>
        /// 颜色类型（填充，外观，文字）
        /// </summary>
        [DefaultValue(BindingColorType.Fill)]
        [DataMember]
        public BindingColorType Type
        {
            get { return _type; }
            set { Set(() => Type, ref _type, value); }
        }
        private BindingColorType _type;
    }

    /// <summary>
    /// 绑定项——颜色方案类
    /// </summary>
    public class BindingItemWithColor : BindingItem<BindingItemWithColorParameter>
    {
        /// <summary>
        /// Marks the item as a colour binding in a colour group.
        /// </summary>
        public BindingItemWithColor()
        {
            this.Type = BindingItemType.Color;
            this.ParentType = BindingGroupType.Color;
        }

        public override void PopulateValue(object value)
        {
            BindingItemWithColorParameter bindingParameter = this.BindingParameter;

            BindingColor bindingValue = value as BindingColor;
            if (bindingValue == null) { return; }

            // Works on the result of Clone rather than on bindingValue.Value, and stops if there
            // is no value or it is not an OfficeColor.
            OfficeColor color = bindingValue.Value?.Clone() as OfficeColor;
            if (color == null) { return; }

            // 参数调整
            if (color is OfficeThemeColor)
            {
                OfficeThemeColor colorTheme = color as OfficeThemeColor;

                // 亮度调整
                double brightness = colorTheme.Brightness;
                // Moves brightness toward 1 by the offset fraction: brightness 0.2 with offset 0.5
                // gives 0.6; a negative offset moves it the other way.
                colorTheme.Brightness = brightness + (1 - brightness) * bindingParameter.OffsetBrightness;
                // 主题颜色索引调整
                double index = (int)colorTheme.ObjectThemeColor + bindingParameter.OffsetAccentColor;
                // The index plus offset is truncated, then wrapped into 1-12: 11 + 3 gives 2, and 5 +
                // 2.7 gives 7. A negative sum stays negative.
                colorTheme.ObjectThemeColor = (MsoThemeColorSchemeIndex)(((int)(index) - 1) % 12 + 1);

                color = colorTheme;
            }

            // 依据调整参数批量修改绑定图形
            foreach (Shape shape in BindingShapes)
            {
                // Declared dynamic because the fill and line colours are PowerPoint ColorFormat
                // objects while the text colour is an Office core ColorFormat; ApplyTo is bound at
                // run time.
                dynamic colorToSet = null;

                // Fill and line use the shape's ForeColor, text uses the TextFrame2 font fill; an
                // unknown type skips the shape.
                switch (bindingParameter.Type)
                {
                    case BindingColorType.Fill:
                        colorToSet = shape.Fill.ForeColor;
                        break;
                    case BindingColorType.Line:
                        colorToSet = shape.Line.ForeColor;
                        break;
                    case BindingColorType.Text:
                        colorToSet = shape.TextFrame2.TextRange.Font.Fill.ForeColor;
                        break;
                    default:
                        continue;
                }

                // Skipped when the chosen ColorFormat property returns null.
                if (colorToSet != null)
                {
                    color.ApplyTo(colorToSet);
                }
            }
        }
    }
}
