/*
 * Returns the left offset that centers an element in its parent, taking the parent's width as the
 * first bound value and the element's width as the second.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    public class CenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any unresolved binding yields NaN, since the double casts below would throw on
            // UnsetValue.
            if (values.FirstOrDefault(v => v == DependencyProperty.UnsetValue) != null)
                return double.NaN;

            var parentWidth = (double)values[0];
            var width = (double)values[1];

            // Example: a parent of 200 and an element of 50 give 100 - 25 = 75.
            return parentWidth / 2 - width / 2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
