/*
 * Returns the names of a part-size node's children as chart labels, but only when every grandchild
 * is a detail size.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using garriTra.Plugins.FileAnalytics.Models;

namespace garriTra.Plugins.FileAnalytics.Converters
{
    public class PartSizeToLabelsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A node with no grandchildren passes, because All is true on an empty sequence. Any
            // other input gives null.
            if (value is IOpenXmlPartSize src && src.Children?.SelectMany(s => s.Children).All(size => size is OpenXmlDetailPartSize) == true) return src.Children.Select(size => size.Name);
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
