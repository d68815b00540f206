/*
 * Converts a byte count to a ByteSize value for display, and parses text such as a size with a
 * unit back into a byte count.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using ByteSizeLib;

namespace garriTra.Controls.Converters
{
    [ValueConversion(typeof(long), typeof(string))]
    public class FileSizeSuffixConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long matches; an int or other numeric type yields an empty string. A
            // match returns the ByteSize object, not a string.
            return value is long ? ByteSize.FromBytes(((long)value)) : (object)string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ByteSize length;
            // Non-string or unparsable input yields 0L. Bytes is a double, so the cast truncates
            // any fractional byte.
            return (value is string && ByteSize.TryParse((string)value, out length)) ? (long)length.Bytes : (object)0L;
        }
    }
}
