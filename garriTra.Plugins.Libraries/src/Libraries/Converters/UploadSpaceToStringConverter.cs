/*
 * Formats an upload quota for display. A limited space is shown as used and total byte sizes in a
 * localized format string. An unlimited space is shown as the infinity sign, and anything that is
 * not an IUploadSpace gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ByteSizeLib;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Properties;

namespace garriTra.Plugins.Libraries.Converters
{
	public class UploadSpaceToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is IUploadSpace uploadSpace))
			{
				return null;
			}

			if (!uploadSpace.Unlimited)
			{
				// Used and Total are treated as byte counts and wrapped as ByteSize values. Their
				// text form fills the resource string's first and second placeholders.
				return string.Format(Resources.Upload_SpaceUsage, ByteSize.FromBytes(uploadSpace.Used), ByteSize.FromBytes(uploadSpace.Total));
			}

			// Reached only when Unlimited is true; Used and Total are then ignored.
			return "∞";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
