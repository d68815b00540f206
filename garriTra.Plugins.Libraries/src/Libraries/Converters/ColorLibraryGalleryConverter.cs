/*
 * Builds a recoloured copy of a template thumbnail for one library item, for use in a WPF
 * multi-binding. Convert takes the template path and an AsyncImage, and gets the item from the
 * DataContext of the image's enclosing FlipView. It then downloads both images through the IClient
 * resolved from the global container, on a background task. Six colours are sampled across the
 * middle row of the item's thumbnail. Template pixels close to each palette colour are replaced by
 * the matching sample, and the result is saved as a cache file beside the template. When the
 * inputs don't fit, the template path is returned at once; otherwise the binding gets a
 * NotifyTaskCompletion that later yields the result path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using DryIoc;
using Nito.AsyncEx;
using garriTra.Controls.Controls;
using garriTra.Helpers.ImageHelper;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Controls;
using Telerik.Windows.Controls;

namespace garriTra.Plugins.Libraries.Converters
{
    /// <summary>
    ///     定义一个通用的颜色中的多值转换器
    /// </summary>
    public class ColorLibraryGalleryConverter : IMultiValueConverter
    {
        /// <summary>
        /// Palette entry i is paired with sampled item colour i, so this order decides which
        /// template region takes which sample.
        /// </summary>
        private static readonly List<Color> Colors = new[] { "#BB3649", "#6A878F", "#31788E", "#D6C88B", "#D66E49", "#649EB2" }.Select(ColorTranslator.FromHtml).ToList();
        private static readonly int TotalCount = Colors.Count;

        /// <summary>
        ///     多值转换器的实现
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string defaultThumbnail;
            // Exactly two bound values are required, and the first must be the template path
            // string; otherwise the converter returns null.
            if (values.Length != 2 || (defaultThumbnail = values[0] as string) == null) return null;
            var asyncImage = values[1] as AsyncImage;
            if (asyncImage == null) return defaultThumbnail;
            var flipView = asyncImage.ParentOfType<FlipView>();
            var content = flipView?.DataContext as IContent;
            var libraryView = asyncImage.ParentOfType<LibraryView>();
            // Recolouring needs both an item from the FlipView and a LibraryView whose DataContext
            // is an IMetroBasicModel; without either, the template is shown unchanged.
            if (content == null
                || !(libraryView?.DataContext is IMetroBasicModel)) return defaultThumbnail;
            return NotifyTaskCompletion.Create(Task.Run(async () =>
            {
                var client = GlobalContainer.Instance.Resolve<IClient>();
                var (itemBytes, itemUrl) = await client.DownloadBytes(content.Thumbnail);
                var (colorBytes, colorUrl) = await client.DownloadBytes(defaultThumbnail);
                var dirName = Path.GetDirectoryName(colorUrl);
                if (dirName == null) return defaultThumbnail;
                // The cache name keeps the full template file name and adds the item Id, so one
                // file exists per template and item. For example, "c:\t\tpl.png" with Id 7 gives
                // "c:\t\tpl.png-7.png".
                var resultUrl = Path.Combine(dirName, Path.GetFileName(colorUrl) + "-" + content.Id + Path.GetExtension(colorUrl));
                // An existing cache file skips decoding and pixel work, though both downloads
                // above have already run.
                if (File.Exists(resultUrl)) return resultUrl;
                var itemBitmap = BitmapHelper.FromBytes(itemBytes);
                // The width is split into TotalCount equal bands, sampled at their centres. A
                // 600-pixel-wide thumbnail gives an interval of 100 and samples at x = 50, 150, …,
                // 550 on row Height/2.
                var itemInterval = (double)itemBitmap.Width / TotalCount;
                var itemRow = itemBitmap.Height / 2;
                var itemColors = Enumerable.Range(0, TotalCount).Select(i => itemBitmap.GetPixel((int)(i * itemInterval + itemInterval / 2), itemRow)).ToList();
                var colorBitmap = BitmapHelper.FromBytes(colorBytes);
                for (var x = 1; x < colorBitmap.Width; x = x + 1)
                {
                    for (var y = 1; y < colorBitmap.Height; y = y + 1)
                    {
                        var color = colorBitmap.GetPixel(x, y);
                        // The pixel colour is read once before this loop, so every palette entry
                        // is tested against the original colour; if several match, the last one
                        // written wins.
                        for (var i = 0; i < Colors.Count; i = i + 1)
                        {
                            var checkColor = Colors[i];
                            // A channel difference must be strictly under 20. For example,
                            // (187,54,73) against palette #BB3649 (187,54,73) matches, while a red
                            // of 207 does not.
                            if (!CheckColorWide(color, checkColor, 20)) continue;
                            var itemColor = itemColors[i];
                            colorBitmap.SetPixel(x, y, itemColor);
                        }
                    }
                }
                // Saving here creates the cache file that the File.Exists check finds on later
                // conversions.
                colorBitmap.Save(resultUrl);
                return resultUrl;
            }));
        }

        /// <summary>
        ///     对比颜色的宽容度
        /// </summary>
        /// <param name="color1">颜色1</param>
        /// <param name="color2">颜色2</param>
        /// <param name="wide">放行宽度</param>
        /// <returns>是否通过</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckColorWide(Color color1, Color color2, int wide) =>
            Math.Abs(color1.R - color2.R) < wide && Math.Abs(color1.G - color2.G) < wide && Math.Abs(color1.B - color2.B) < wide;

        /// <summary>
        /// Only the source-to-target direction is supported; any write-back through the binding
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
    }
}
