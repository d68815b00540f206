/*
 * Maps a boolean binding value to a Visibility for expandable items, and supports only the forward
 * direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Themes.Core.Controls.Converters
{
    internal class ExpandableToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False gives Hidden rather than Collapsed, so the element keeps its layout space; a
            // null or non-bool value throws on the cast.
            return (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
