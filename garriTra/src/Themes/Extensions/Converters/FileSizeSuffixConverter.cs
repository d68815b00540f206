/*
 * Turns a byte count into readable size text through ByteSizeLib, and parses such text back into a
 * long byte count. Any input whose text does not parse as a double, null included, becomes an
 * empty string.
 */
using ByteSizeLib;
using System;
using System.Windows.Data;

namespace garriTra.Themes.Extensions.Converters
{
    [ValueConversion(typeof(long), typeof(string))]
    public class FileSizeSuffixConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value goes through its text form, so any numeric type works; double.TryParse
            // uses the current culture and fails on null.
            if (double.TryParse(value?.ToString(), out var byteValue))
            {
                var byteSize = ByteSize.FromBytes(byteValue);
                return byteSize.ToString();
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string strValue
                && ByteSize.TryParse(strValue, out var byteSize))
            {
                // Returns the byte count as a long, and 0 when the text cannot be parsed.
                return (long)byteSize.Bytes;
            }
            return 0L;
        }
    }
}
