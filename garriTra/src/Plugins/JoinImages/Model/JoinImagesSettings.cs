/*
 * Arranges exported slide images into one composite JPEG: an optional full-width header, a grid of
 * equally sized items and an optional full-width footer. InitializeSetting picks the watermark
 * setting and subscribes to UiSettings. RefreshRatio and GetScaleHeight supply the slide aspect
 * ratio and a white placeholder image. RefreshItems then splits the items and fixes the column,
 * row and item counts. RefreshTargetSize turns those counts into cell sizes and the output size.
 * ExportImages writes the slide files, and JoinImages draws them using the fields the refresh
 * methods left behind, so those refreshes must run first; FinalizeSetting removes the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.JoinImages.Helpers;
using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
using garriTra.Themes.Core.Controls.DialogWindows;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using Graphics = System.Drawing.Graphics;
using Size = System.Drawing.Size;

namespace garriTra.Plugins.JoinImages.Model
{
    public class JoinImagesSettings : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Number of grid cells, columnCount * rowCount, including cells left over after the last
        /// real item.
        /// </summary>
        private int          totalCount;
        /// <summary>
        /// White bitmap made by GetScaleHeight; RefreshItems clones it as the placeholder for blank
        /// cells, and it stays null until GetScaleHeight runs.
        /// </summary>
        private BitmapSource tempImage;
        private int          complementCount;
        /// <summary>
        /// Slide height divided by width, set by RefreshRatio; every scaled height is a width times
        /// this value.
        /// </summary>
        private double       ratio;
        /// <summary>
        /// The scale fields are computed by RefreshTargetSize and reused unchanged by JoinImages,
        /// so drawing matches the size that was reported.
        /// </summary>
        private double       scaleHeaderHeight;
        private double       scaleItemHeight;
        private double       scaleItemWidth;
        private int          itemCount;
        private int          columnCount;
        private int          rowCount;

        #region Properties

        private UiSettings uiSettings;
        public UiSettings UiSettings
        {
            get => uiSettings;
            set => SetProperty(ref uiSettings, value, nameof(UiSettings));
        }

        private PreviewItem headerItem;
        public PreviewItem HeaderItem
        {
            get => headerItem;
            set => SetProperty(ref headerItem, value, nameof(HeaderItem));
        }

        private PreviewItem footerItem;
        public PreviewItem FooterItem
        {
            get => footerItem;
            set => SetProperty(ref footerItem, value, nameof(FooterItem));
        }

        private ObservableCollection<PreviewItem> uniformItems;
        public ObservableCollection<PreviewItem> UniformItems
        {
            get => uniformItems;
            set => SetProperty(ref uniformItems, value, nameof(UniformItems));
        }

        private ObservableCollection<BaseWatermarkSettings> watermarkSettings;
        public ObservableCollection<BaseWatermarkSettings> WatermarkSettings
        {
            get => watermarkSettings;
            set => SetProperty(ref watermarkSettings, value, nameof(WatermarkSettings));
        }

        private BaseWatermarkSettings selectedWatermarkSetting;
        public BaseWatermarkSettings SelectedWatermarkSetting
        {
            get => selectedWatermarkSetting;
            set
            {
                // A null assignment, as a binding may send, is ignored and the previous selection
                // is kept.
                if (value == null) {
                    return;
                }

                SetProperty(ref selectedWatermarkSetting, value, nameof(SelectedWatermarkSetting));
                // Keeps UiSettings' kind in step with the selected setting object.
                UiSettings.SelectedWatermarkKind = value.Kind;
            }
        }

        private int targetHeight;
        public int TargetHeight
        {
            get => targetHeight;
            set => SetProperty(ref targetHeight, value, nameof(TargetHeight));
        }

        private int targetWidth;
        public int TargetWidth
        {
            get => targetWidth;
            set => SetProperty(ref targetWidth, value, nameof(TargetWidth));
        }

        /// <summary>
        /// True when a selected watermark setting exists whose kind is not None.
        /// </summary>
        private bool IncludeWatermark => WatermarkSettings.Any(setting => setting.IsSelected && setting.Kind != WatermarkSettingKind.None);

        #endregion

        #region InitOperation

        public void InitializeSetting() {
            // Prefers the setting whose kind matches the one stored in UiSettings and falls back
            // to the first setting.
            var setting =
                WatermarkSettings.FirstOrDefault(item => item.Kind == UiSettings.SelectedWatermarkKind) ??
                WatermarkSettings.First();

            setting.IsSelected = true;
            SelectedWatermarkSetting = setting;
            // If another setting was already marked selected, the first selected one wins; with
            // none selected, the None setting is used.
            SelectedWatermarkSetting = WatermarkSettings.Any(item => item.IsSelected) ? WatermarkSettings.First(item => item.IsSelected) : WatermarkSettings.First(item => item.Kind == WatermarkSettingKind.None);
            selectedWatermarkSetting.IsSelected = true;
            // Subscribing only after the selection is settled keeps the assignments above from
            // triggering refreshes.
            UiSettings.PropertyChanged += OnPropertyChanged;
        }

        public void FinalizeSetting() {
            // Must be paired with InitializeSetting; otherwise UiSettings keeps calling into this
            // instance.
            UiSettings.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Header, footer and column count change both the grouping and the size. FillWithBlank
            // only adds or drops placeholder items, because the row count is unaffected. Width,
            // margins and watermark kind only change the size. Items are rebuilt from the list
            // last passed to RefreshItems.
            switch (e.PropertyName) {
                case nameof(UiSettings.IncludeHeader):
                case nameof(UiSettings.IncludeFooter):
                case nameof(UiSettings.HorizontalCount):
                    RefreshItems(previewItems);
                    RefreshTargetSize();

                    break;
                case nameof(UiSettings.FillWithBlank):
                    RefreshItems(previewItems);

                    break;
                case nameof(UiSettings.ImageWidth):
                case nameof(UiSettings.InnerMarginValue):
                case nameof(UiSettings.OuterMarginValue):
                case nameof(UiSettings.SelectedWatermarkKind):
                    RefreshTargetSize();

                    break;
            }
        }

        public void RefreshRatio(Presentation presentation) {
            var deviceSize  = presentation.GetSlideSize();
            // For example, a 960 by 540 slide gives 540 / 960 = 0.5625.
            ratio = deviceSize.Height / deviceSize.Width;
        }

        List<PreviewItem> previewItems;
        public void RefreshItems(List<PreviewItem> previewItems) {
            this.previewItems = previewItems;

            if (previewItems == null) {
                HeaderItem  = null;
                FooterItem  = null;
                UniformItems = null;
                return;
            }
            // Works on a copy, so removing the header and footer leaves the caller's list intact.
            var otherItems = previewItems.GetRange(0, previewItems.Count);

            var count = UiSettings.HorizontalCount;
            if (UiSettings.IncludeHeader && otherItems.Count > 0) {
                var headerItem = otherItems.First();
                HeaderItem = headerItem;
                otherItems.Remove(headerItem);
                count = otherItems.Count;
            }
            else {
                HeaderItem = null;
            }

            if (UiSettings.IncludeFooter && otherItems.Count > 0) {
                var footerItem = otherItems.Last();
                FooterItem = footerItem;
                otherItems.Remove(footerItem);
                count = otherItems.Count;
            }
            else {
                FooterItem = null;
            }

            // When a header or footer was taken out, the column count is lowered to the number of
            // remaining items, so the grid is never wider than its content.
            if (UiSettings.HorizontalCount > count && count > 0) {
                UiSettings.HorizontalCount = count;
            }

            if (UiSettings.HorizontalCount == 0) {
                UiSettings.HorizontalCount = 1;
            }

            UiSettings.HorizontalCountMaximum = otherItems.Count;
            // The Math.Max is applied last, so HorizontalCountMinimum wins over the maximum; with
            // no remaining items the column count becomes that minimum.
            UiSettings.HorizontalCountValid = columnCount = Math.Max(Math.Min(UiSettings.HorizontalCount, UiSettings.HorizontalCountMaximum), UiSettings.HorizontalCountMinimum);
            itemCount = otherItems.Count;
            // For example, 7 items in 3 columns give ceil(7 / 3) = 3 rows, 9 cells and 2 blank
            // placeholders.
            rowCount  = itemCount == 0 ? 0 : (int)Math.Ceiling((double)itemCount / columnCount);
            totalCount = columnCount * rowCount;

            complementCount = totalCount - itemCount;
            if (UiSettings.FillWithBlank) {
                for (var i = 0; i < complementCount; i++) {
                    otherItems.Add(new PreviewItem(tempImage));
                }
            }

            UniformItems = new ObservableCollection<PreviewItem>(otherItems);
        }

        public void RefreshTargetSize() {
            var scaleWidth  = UiSettings.ImageWidth;
            var spacing     = UiSettings.InnerMarginValue;
            var padding     = UiSettings.OuterMarginValue;

            scaleHeaderHeight = scaleWidth * ratio;
            // The spacing falls on both sides of every cell, so the cells together fill scaleWidth
            // + 2 * spacing. With a width of 960, spacing of 5 and 3 columns, each item is (960 +
            // 10) / 3 - 10 ≈ 313.33 wide and, at ratio 0.5625, 176.25 high.
            scaleItemWidth = (double)(scaleWidth + (spacing * 2)) / columnCount - spacing * 2;
            scaleItemHeight   = scaleItemWidth * ratio;
            var scaleMargin     = spacing * 2 + padding * 2;
            var scaleHeaderIn     = headerItem == null ? 0 : scaleHeaderHeight + spacing * 2;
            // The footer spans the full width, so it reuses the header height.
            var scaleFooterIn     = footerItem == null ? 0 : scaleHeaderHeight + spacing * 2;
            var scaleItemIn     = rowCount * (scaleItemHeight + spacing * 2);

            // Continuing the example with padding 10, a header and 3 rows: 20 + (540 + 10) + 3 *
            // (176.25 + 10) = 1128.75, truncated to 1128; the width becomes 960 + 10 + 20 = 990.
            var h = (int)(padding * 2 + scaleHeaderIn + scaleItemIn + scaleFooterIn);
            if (h < 0) {
                // A negative height leaves TargetWidth and TargetHeight at their previous values.
                return;
            }

            // The selected watermark setting receives the base size and returns the final output
            // size. It must already be set, which InitializeSetting ensures.
            var size = selectedWatermarkSetting.RefreshTargetSize(new Size(scaleWidth + scaleMargin, h), uiSettings);

            TargetWidth  = size.Width;
            TargetHeight = size.Height;
        }

        public bool ValidTargetSize() {
            // 65535 is the largest width or height a JPEG can record, and the result is saved as
            // JPEG.
            return TargetWidth <= 65535 && TargetHeight <= 65535;
        }

        public int GetScaleHeight(int scaleWidth) {
            // Convert.ToInt32 rounds to the nearest integer, so 960 * 0.5625 gives 540. The blank
            // image below is made at that same size, for use as a placeholder.
            var height = Convert.ToInt32(scaleWidth * ratio);
            using var bitmap = new Bitmap(scaleWidth, height);
            using var g      = Graphics.FromImage(bitmap);
            g.Clear(Color.White);
            tempImage = bitmap.ToBitmapSource();

            return height;
        }

        /// <summary>
        /// Exports each slide as a JPEG at the given size and maps its SlideID to the file path. A
        /// cancel stops the loop, so the result may hold fewer entries than there are slides. A
        /// slide listed twice would make Add throw on the repeated ID.
        /// </summary>
        public static async Task<Dictionary<int, string>> ExportImages(BusyIndicatorDialogController controller, List<Slide> slides, string folderPath, int scaleWidth, int scaleHeight, bool isFirst = false) {
            var images = new Dictionary<int, string>();
            var allSlides = slides.ToList();
            var count = allSlides.Count;
            controller.SetMessage(Themes.Extensions.Properties.Resources.Exporting);
            var index = 0;
            while (index < count && !controller.IsCanceled) {
                var slide      = allSlides[index];
                var instanceID = slide.SlideID;
                // The file name is the slide ID; JoinImages only reads the paths stored in the
                // dictionary.
                var filePath   = Path.Combine(folderPath, instanceID + ".jpg");
                slide.Export(filePath, "JPG", scaleWidth, scaleHeight);
                images.Add(instanceID, filePath);
                controller.SetProgress((index + 1.0) / count);
                // Yielding briefly lets the busy dialog repaint its progress and register a cancel
                // between slides.
                await Task.Delay(1);
                index++;
            }
            return images;
        }

        #endregion

        #region Publish

        /// <summary>
        /// Paths are consumed in the dictionary's enumeration order: one for the header, one for
        /// each real grid item, then the next one for the footer.
        /// </summary>
        public async Task JoinImages(BusyIndicatorDialogController controller, Dictionary<int, string> images, string filePath) {
            controller.SetMessage(Themes.Extensions.Properties.Resources.Saving);
            using var tempBitmap = new Bitmap(TargetWidth, TargetHeight);
            using var g    = Graphics.FromImage(tempBitmap);

            var    scaleWidth = UiSettings.ImageWidth;
            double padding    = UiSettings.OuterMarginValue;
            double spacing    = UiSettings.InnerMarginValue;

            // Every draw uses this source region. Each image is read over a scaleWidth by
            // scaleHeaderHeight area and scaled into its target rectangle, which assumes the
            // slides were exported at about that size.
            var rectangle = GetRectangle(0, 0, scaleWidth, scaleHeaderHeight);

            var offsetHeight = padding;
            // Offsets start at the outer padding, and each image is placed one spacing further in,
            // giving each cell a margin of spacing on every side.
            var offsetWidth  = padding;

            var imagePath = images.Values.ToList();
            var index     = 0;

            g.Clear(UiSettings.Background.Color.ToDrawingColor());
            g.SmoothingMode      = SmoothingMode.AntiAlias;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode  = InterpolationMode.High;
            g.TextRenderingHint  = TextRenderingHint.AntiAlias;

            if (HeaderItem != null) {
                var rect      = GetRectangle(offsetWidth + spacing, offsetHeight + spacing, scaleWidth, scaleHeaderHeight);
                var imagePath1 = imagePath[index];
                using (var image = Image.FromFile(imagePath1)) {
                    g.DrawImage(image, rect, rectangle, GraphicsUnit.Pixel);
                }
                index++;
                offsetHeight += scaleHeaderHeight + spacing * 2;
            }

            for (var i = 0; i < rowCount; i++) {
                if (controller.IsCanceled) {
                    break;
                }

                for (var j = 0; j < columnCount; j++) {
                    if (controller.IsCanceled) {
                        break;
                    }

                    var currentIndex  = i * columnCount + j;
                    var rect = GetRectangle(offsetWidth + spacing, offsetHeight + spacing, scaleItemWidth, scaleItemHeight);
                    // Cells past the real items are painted white only when FillWithBlank is set;
                    // otherwise the background colour shows through.
                    if (currentIndex < itemCount) {
                        var imagePath1 = imagePath[index];
                        using (var image = new Bitmap(imagePath1)) {
                            g.DrawImage(image, rect, rectangle, GraphicsUnit.Pixel);
                        }
                        index++;
                    }
                    else if (UiSettings.FillWithBlank) {
                        g.FillRectangle(Brushes.White, rect);
                    }

                    offsetWidth += scaleItemWidth + spacing * 2;

                    // Progress is currentIndex / totalCount, so it ends at (totalCount - 1) /
                    // totalCount rather than 1.
                    controller.SetProgress((double)currentIndex / totalCount);
                    await Task.Delay(1);
                }

                // Each new row starts again at the left padding.
                offsetWidth = padding;
                offsetHeight += scaleItemHeight + spacing * 2;
            }

            offsetWidth = padding;
            if (FooterItem != null) {
                var rect      = GetRectangle(offsetWidth + spacing, offsetHeight + spacing, scaleWidth, scaleHeaderHeight);
                var imagePath1 = imagePath[index];
                using (var image = Image.FromFile(imagePath1)) {
                    g.DrawImage(image, rect, rectangle, GraphicsUnit.Pixel);
                }
            }

            // The watermark is drawn last so it sits on top of all the images. The setting
            // receives this object to read the layout.
            if (IncludeWatermark) {
                var setting = SelectedWatermarkSetting;
                if (setting != null) {
                    setting.DrawWatermark(g, this);
                }
            }

            const int quality       = 100;
            var       imageCodecInfo = GetEncoder(ImageFormat.Jpeg);
            var       myEncoder      = Encoder.Quality;
            var       myEncoderParameters = new EncoderParameters(1);
            // Quality 100 asks the JPEG encoder for its highest quality setting.
            var       myEncoderParameter  = new EncoderParameter(myEncoder, (long)quality);
            myEncoderParameters.Param[0] = myEncoderParameter;
            // Checking for a cancel before deleting means a cancelled run leaves any existing file
            // at filePath untouched.
            if (controller.IsCanceled) {
                return;
            }

            if (File.Exists(filePath)) {
                File.Delete(filePath);
            }

            tempBitmap.Save(filePath, imageCodecInfo, myEncoderParameters);
        }

        private static ImageCodecInfo GetEncoder(ImageFormat format) {
            // Matches the encoder by format GUID and returns null when no encoder is installed for
            // it.
            return ImageCodecInfo.GetImageEncoders().SingleOrDefault(c => c.FormatID == format.Guid);
        }

        public static Rectangle GetRectangle(double x, double y, double width, double height) {
            // Convert.ToInt32 rounds halves to even, so 312.5 becomes 312 and 313.5 becomes 314;
            // cell edges can therefore shift by one pixel.
            return new Rectangle(Convert.ToInt32(x), Convert.ToInt32(y), Convert.ToInt32(width), Convert.ToInt32(height));
        }

        private static int Round(double x) {
            return (int)Math.Round(x);
        }

        #endregion
    }
}
