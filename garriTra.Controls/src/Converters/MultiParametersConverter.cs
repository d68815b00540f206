/*
 * Gathers all values of a MultiBinding into one object array, for example to pass several values
 * as one command parameter.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    public class MultiParametersConverter : IMultiValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a shallow copy, so the receiver holds its own array rather than the one
            // passed in.
            return values.Clone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
