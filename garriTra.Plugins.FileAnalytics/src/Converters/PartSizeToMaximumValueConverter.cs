/*
 * Finds the largest Size among a part-size node's siblings, so each sibling can be scaled against
 * one shared maximum.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using garriTra.Plugins.FileAnalytics.Models;

namespace garriTra.Plugins.FileAnalytics.Converters
{
    public class PartSizeToMaximumValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a part size gives 0. A node with no parent or no child list gives
            // null.
            if(!(value is IOpenXmlPartSize model)) return 0;
            return model.Parent?.Children?.Max(size => size.Size);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
