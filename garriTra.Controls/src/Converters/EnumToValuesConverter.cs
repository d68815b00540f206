/*
 * Converts a Type object into the array of its enum values, for use as a list source in a binding.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    [ValueConversion(typeof(Enum), typeof (Array))]
    public class EnumToValuesConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a Type, not an enum value. Any other input yields null, and a non-enum Type
            // makes Enum.GetValues throw an ArgumentException.
            Type myInstance = value as Type;
            return myInstance == null ? null : Enum.GetValues(myInstance);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back always yields null.
            return null;
        }
    }
}
