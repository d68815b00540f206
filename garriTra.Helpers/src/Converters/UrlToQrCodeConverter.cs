/*
 * Renders a bound string as a QR code for WPF: Convert returns null for non-string values, else
 * Generate encodes the text with ZXing and converts the bitmap to a BitmapSource.
 */
namespace garriTra.Helpers.Converters
{
	#region 命名空间

	using System;
	using System.Windows.Data;
	using System.Windows.Media.Imaging;
	using ImageHelper;
	using ZXing;
	using ZXing.Common;

	#endregion

	public class UrlToQrCodeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var url = value as string;

			if (url == null)
			{
				return null;
			}

			return Generate(url);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Conversion is one-way only, so binding a target back to a URL throws.
			throw new NotSupportedException();
		}

		public static BitmapSource Generate(string url, int height = 128, int width = 128, int margin = 0)
		{
			var writer = new BarcodeWriter();

			writer.Format = BarcodeFormat.QR_CODE;

			var options = new EncodingOptions();

			options.Height = height;
			options.Width = width;
			options.Margin = margin;

			writer.Options = options;

			// The using block disposes the drawing bitmap once BitmapImageFromDrawing returns.
			using (var bitmap = writer.Write(url))
			{
				return BitmapImageHelper.BitmapImageFromDrawing(bitmap);
			}
		}
	}
}
