/*
 * Computes the offset that centers an element of the second value's width inside a span of the
 * first value's width, or NaN while either bound value is still unset.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Theme.Extensions.Converters
{
    public class CenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.FirstOrDefault(v => v == DependencyProperty.UnsetValue) != null)
            {
                return double.NaN;
            }

            double width = (double)values[0];
            double actualWidth = (double)values[1];

            // For a width of 200 and an actualWidth of 50 the result is 75; a wider element gives
            // a negative offset.
            return width / 2 - actualWidth / 2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
