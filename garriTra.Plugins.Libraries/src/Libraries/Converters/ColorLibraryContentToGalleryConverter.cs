/*
 * Multi-binding converter that recolors a downloaded thumbnail for one content item. It takes a
 * thumbnail URL and an IContent. It downloads the image, replaces pixels close to
 * ColorLibraryHelper.OldColors with the content's colors at the same index, and saves the result
 * beside the download. A saved file is reused on later calls. The work runs in a background task,
 * and Convert immediately returns a notify-task wrapper.
 */
using ByteSizeLib;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using Newtonsoft.Json;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Data;

namespace garriTra.Plugins.Libraries.Converters
{
	public class ColorLibraryContentToGalleryConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Exactly two bound values are required; any other count gives null.
			if (values.Length != 2)
			{
				return null;
			}

			if (!(values[0] is string originalThumbail))
			{
				return null;
			}

			if (!(values[1] is IContent content))
			{
				// Without content, the plain URL string is returned rather than a task wrapper.
				return originalThumbail;
			}

			var task = Task.Run(async () =>
			{
				var client = Mvx.IoCProvider.Resolve<IClient>();

				var (imageBytes, imageUrl) = await client.DownloadBytes(originalThumbail);

				// Path.GetDirectoryName returns null for a root path, which ends the task with the
				// original URL.
				var path = Path.GetDirectoryName(imageUrl);

				if (path == null)
				{
					return originalThumbail;
				}

				// The file name keeps its extension before the id is appended: "pics/a.png" with
				// Id 42 becomes "pics/a.png-42.png".
				var fullPath = Path.Combine(path, Path.GetFileName(imageUrl) + "-" + content.Id + Path.GetExtension(imageUrl));

				// An existing file is returned as is, so changed colors only take effect after
				// that file is removed.
				if (File.Exists(fullPath))
				{
					return fullPath;
				}

				var newColors = await content.Thumbnail.GetColors();
				var image = imageBytes.FromBytes();

				// Both loops start at 1, so the first column and first row keep their original
				// colors.
				for (var x = 1; x < image.Width; x++)
				{
					for (var y = 1; y < image.Height; y++)
					{
						var color = image.GetPixel(x, y);
						// The loop indexes newColors with i, so newColors needs at least as many
						// entries as OldColors. Each comparison uses the pixel as read before the
						// loop, so when several old colors match, the last one wins.
						for (var i = 0; i < ColorLibraryHelper.OldColors.Count; i++)
						{
							var oldColor = ColorLibraryHelper.OldColors[i];
							if (IsSimilar(color, oldColor, 20))
							{
								image.SetPixel(x, y, newColors[i]);
							}
						}
					}
				}

				image.Save(fullPath);

				return fullPath;
			});

			// The wrapper is returned at once; the saved path becomes its result when the task
			// completes.
			return MvxNotifyTask.Create(task);
		}

		private static bool IsSimilar(Color original, Color source, int diff)
		{
			// The comparison is strict, so with a diff of 20 every channel may differ by at most
			// 19. For example, 100 matches 119 but not 120. Alpha is ignored.
			return Math.Abs(original.R - source.R) < diff && Math.Abs(original.G - source.G) < diff && Math.Abs(original.B - source.B) < diff;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
