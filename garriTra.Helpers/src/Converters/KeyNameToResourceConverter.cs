/*
 * Resolves a multi-binding to a resource: the first value is the key, the second the
 * FrameworkElement whose resource scope TryFindResource searches; binding back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Helpers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class KeyNameToResourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var keyName = values[0] as string;
            var container = values[1] as FrameworkElement;
            if (keyName != null)
            {
                // Null when no element is bound or no resource matches.
                return container?.TryFindResource(keyName);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
