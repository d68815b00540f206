/*
 * Shows a comma-separated keyword string with each comma replaced by two spaces. Non-string, null
 * and whitespace-only values show the Empty text instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace garriTra.Plugins.Libraries.Converters
{
	[ValueConversion(typeof(string), typeof(string))]
	public class ContentKeywordsToStringConverter : IValueConverter
	{
		/// <summary>
		/// Set from markup; if it is left unset, empty input displays as null.
		/// </summary>
		public string Empty { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is string str) || string.IsNullOrWhiteSpace(str))
			{
				return Empty;
			}

			// "red,blue" becomes "red  blue". A space already after a comma is kept, so "a, b"
			// becomes "a   b".
			return str.Replace(",", "  ");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
