/*
 * Shows a tag dictionary as its values joined by two spaces. The keys are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace garriTra.Plugins.Libraries.Converters
{
	[ValueConversion(typeof(Dictionary<string, string>), typeof(string))]
	public class ContentTagsToStringConverter : IValueConverter
	{
		public string Empty { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any IDictionary<string, string> is accepted. A non-dictionary or empty dictionary
			// shows Empty, which is null if it was never set.
			if (!(value is IDictionary<string, string> str) || str.Count == 0)
			{
				return Empty;
			}

			// Values appear in the dictionary's enumeration order: {a:"x", b:"y"} gives "x  y".
			return string.Join("  ", str.Values);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
