/*
 * Maps text to Visible when it holds at least one non-whitespace character, and to Collapsed
 * otherwise.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    public class NullStringToVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values become null under the as cast and so give Collapsed; "  " also
            // gives Collapsed.
            return string.IsNullOrWhiteSpace(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
