/*
 * Maps a sequence to Visible when it has at least one non-null element, and to Collapsed
 * otherwise.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    public class NullArrayToVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable res = value as IEnumerable;
            // OfType skips null elements, so [null] gives Collapsed. Strings are IEnumerable too,
            // so "abc" gives Visible, and any non-enumerable value gives Collapsed.
            return res == null ? Visibility.Collapsed : (res.OfType<object>().Any() ? Visibility.Visible : Visibility.Collapsed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
