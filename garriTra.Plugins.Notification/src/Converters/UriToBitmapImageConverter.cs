using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace garriTra.Plugins.Notification.Converters
{
    /// <summary>
    /// 图片地址转图片; 没有地址或地址无效时不显示图片
    /// </summary>
    public class UriToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Uri.TryCreate(value as string, UriKind.Absolute, out var uri) ? new BitmapImage(uri) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
