using System;
using System.Globalization;
using System.Windows.Data;

namespace garriTra.Plugins.CountDown.Converters
{
    /// <summary>
    /// 轉換 binding value to custom format
    /// </summary>
    public class TimeValueConverters : IValueConverter
    {
        /// <summary>
        /// binding value => control view value
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boxed int values are formatted. A long or any other type falls through to an
            // empty string.
            if (value is int intValue)
            {
                // The sign is dropped, so -5 shows as "05". Values of 100 or more keep all their
                // digits.
                var val = Math.Abs(intValue);
                return val.ToString("00");
            }

            return string.Empty;
        }

        /// <summary>
        /// control view value => binding value
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way and works only from the binding source to the view.
            throw new NotSupportedException();
        }
    }
}
