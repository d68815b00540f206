using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace garriTra.Plugins.Notification.Converters
{
    /// <summary>
    /// 布尔值选对象: 参数 "真值|假值", 选中的文字转成目标属性的类型 (如画刷 "#f44336")
    /// </summary>
    public class BoolToObjectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var choices = (parameter as string ?? string.Empty).Split('|');
            var text = value is true ? choices[0] : choices[choices.Length - 1];
            var converter = TypeDescriptor.GetConverter(targetType);
            return targetType == typeof(object) || targetType == typeof(string) || !converter.CanConvertFrom(typeof(string))
                ? text
                : converter.ConvertFromInvariantString(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
