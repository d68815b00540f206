/*
 * Turns a string path into a list of WPF colors. It runs the async GetColors extension on a
 * thread-pool task and blocks on its result. The conversion is one-way.
 */
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Media;

namespace garriTra.Plugins.Libraries.Converters
{
	[ValueConversion(typeof(IContent), typeof(System.Collections.Generic.List<Color>))]
	public class ColorLibraryContentToColorsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any value that is not a string, including null, converts to null.
			var path = value as string;
			if (path == null)
			{
				return null;
			}

			// The await runs on the thread pool, so blocking on Result below does not wait on the
			// calling thread's context. Any failure in GetColors is rethrown from Result wrapped
			// in an AggregateException.
			var task = Task.Run(async () => await path.GetColors());

			// Only R, G and B are copied, so every resulting color is fully opaque.
			return task.Result.Select(color => System.Windows.Media.Color.FromRgb(color.R, color.G, color.B)).ToList();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
