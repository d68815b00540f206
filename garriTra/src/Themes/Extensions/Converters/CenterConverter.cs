/*
 * Computes the left offset that centers a child inside a container, taking the container width
 * first and the child width second; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Themes.Extensions.Converters
{
    public class CenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset binding value would make the double casts below throw, so NaN is returned
            // instead.
            if (System.Linq.Enumerable.FirstOrDefault(values, v => v == DependencyProperty.UnsetValue) != null)
            {
                return double.NaN;
            }
            var width = (double)values[0];
            var childWidth = (double)values[1];
            // For example, widths 200 and 50 give 100 - 25 = 75.
            return width / 2.0 - childWidth / 2.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
