/*
 * Converts enum values to strings using their DescriptionAttribute text, falling back to other
 * behaviour of EnumConverter for every other destination type.
 */
using System;
using System.ComponentModel;

namespace garriTra.Plugins.JoinImages.Extensions
{
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,
            Type destinationType)
        {
            // The string path calls GetEnumDescription, which returns null for values without a
            // single matching field.
            return destinationType == typeof(string) ? ((Enum)value).GetEnumDescription() : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
