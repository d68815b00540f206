/*
 * Turns an enum value into display text by looking it up in a ResourceManager passed as the
 * binding's converter parameter. The static helper does the lookup, so code outside bindings can
 * reuse it.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;

namespace garriTra.Controls.Converters
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-enum input, including null, yields null.
            if (!(value is Enum valueAsEnum))
                return null;

            return ToLocalString(valueAsEnum, parameter as ResourceManager);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static string ToLocalString(Enum value, ResourceManager resourceManager)
        {
            var name = value.GetType().Name;
            if (resourceManager == null)
                return null;
            // The key is the enum type's short name, an underscore and the member name: value Fast
            // of enum Speed looks up Speed_Fast. A missing key yields null from GetString.
            return resourceManager.GetString($"{name}_{value}");
        }
    }
}
