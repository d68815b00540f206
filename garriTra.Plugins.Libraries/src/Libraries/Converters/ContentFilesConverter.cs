/*
 * Returns a copy of a string dictionary without its "default" entry, leaving the bound dictionary
 * unchanged. Any other value gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using MoreLinq;

namespace garriTra.Plugins.Libraries.Converters
{
	[ValueConversion(typeof(Dictionary<string, string>), typeof(Dictionary<string, string>))]
	public class ContentFilesConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is Dictionary<string, string> str))
			{
				return null;
			}

			// The copy is what makes the removal below leave the source dictionary intact.
			var dic = str.ToDictionary();
			// If there is no "default" key, Remove does nothing and the full copy is returned.
			dic.Remove("default");

			return dic;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Nothing is written back; the binding source receives null.
			return null;
		}
	}
}
