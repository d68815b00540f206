/*
 * Builds a new instance of a bound Type and maps an instance back to its runtime Type.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    [ValueConversion(typeof(Type), typeof(FrameworkElement))]
    public class TypeToInstanceConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type myType = value as Type;
            // Each conversion creates a fresh object, and the type needs a public parameterless
            // constructor or Activator throws.
            return myType != null ? Activator.CreateInstance(myType) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Yields the runtime type of the value, which may be a subclass, or null for null.
            return value?.GetType();
        }
    }
}
