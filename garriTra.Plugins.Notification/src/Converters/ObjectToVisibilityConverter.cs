using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Plugins.Notification.Converters
{
    /// <summary>
    /// 有值 (非空文字) 时显示, 否则折叠
    /// </summary>
    public class ObjectToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || value as string == string.Empty ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
