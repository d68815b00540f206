/*
 * Lays out slide images as one picture and renders it to a JPEG: an optional full-width header
 * slide, a grid of body slides, and an optional full-width footer slide. InitializeSetting picks
 * the active watermark setting and subscribes to UiSettings changes, and FinalizeSetting removes
 * that subscription. Those changes rerun RefreshItems and RefreshTargetSize. RefreshRatio and
 * GetScaleHeight should run first, because they supply the slide aspect ratio and the blank fill
 * image that the layout uses. ExportImages writes each slide to a PNG keyed by slide ID, and
 * JoinImages draws those files using the row, column and size fields cached by the refresh
 * methods.
 */
using garriTra.Helpers;
using garriTra.Helpers.ColorHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.OfficeHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Colors;
using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Commands;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Encoder = System.Drawing.Imaging.Encoder;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;

namespace garriTra.Plugins.JoinImages.Model
{
    public class JoinImagesSettings : MvxViewModel
    {
        #region Private Variables

        /// <summary>
        /// Clamped column count used for layout. Only RefreshItems writes it; RefreshTargetSize and
        /// JoinImages read it.
        /// </summary>
        private int _horizontalCountValid;

        /// <summary>
        /// Number of body items, excluding any header and footer item.
        /// </summary>
        private int _itemsCount;
        /// <summary>
        /// Number of grid cells in the last row that have no item.
        /// </summary>
        private int _emptyItemCount;

        private int _rowCount;
        private int _itemCount;

        /// <summary>
        /// White image created by GetScaleHeight. Until then it is null, and blank placeholders are
        /// built from null.
        /// </summary>
        private BitmapSource _fillImageSource;

        private UiSettings _uiSettings;
        
        /// <summary>
        /// Slide height divided by width, e.g. 0.5625 for a 16:9 slide. It stays zero until
        /// RefreshRatio runs, which makes every derived height zero.
        /// </summary>
        private double _slideRatio;
        /// <summary>
        /// Height of the header and footer images: the full image width times the slide ratio.
        /// </summary>
        private double _scaleImageWidth;
        /// <summary>
        /// Width of one grid cell's image; its height comes from the slide ratio.
        /// </summary>
        private double _imageFitWidth;
        private double _imageFitHeight;

        private PreviewItem _headerItem;
        private PreviewItem _footerItem;

        /// <summary>
        /// The last list passed to RefreshItems, kept so UiSettings changes can rebuild the layout
        /// from it.
        /// </summary>
        private List<PreviewItem> _previewItems;
        private ObservableCollection<PreviewItem> _uniformItems;

        private ObservableCollection<BaseWatermarkSettings> _watermarkSettings;

        private BaseWatermarkSettings _selectedWatermarkSetting;

        private int _targetWidth;
        private int _targetHeight;

        #endregion

        #region Properties

        public UiSettings UiSettings
        {
            get => _uiSettings;
            set
            {
                SetProperty(ref _uiSettings, value);
            }
        }

        public PreviewItem HeaderItem
        {
            get => _headerItem;
            set => SetProperty(ref _headerItem, value);
        }

        public PreviewItem FooterItem
        {
            get => _footerItem;
            set => SetProperty(ref _footerItem, value);
        }

        public ObservableCollection<PreviewItem> UniformItems
        {
            get => _uniformItems;
            set
            {
                SetProperty(ref _uniformItems, value);
            }
        }

        public ObservableCollection<BaseWatermarkSettings> WatermarkSettings
        {
            get => _watermarkSettings;
            set => SetProperty(ref _watermarkSettings, value);
        }

        public BaseWatermarkSettings SelectedWatermarkSetting
        {
            get => _selectedWatermarkSetting;
            set
            {
                // Null is ignored and the current setting stays. Any other value is also written
                // to UiSettings.SelectedWatermarkKind, so the choice persists there.
                if (value == null) return;

                SetProperty(ref _selectedWatermarkSetting, value);

                UiSettings.SelectedWatermarkKind = value.Kind;
            }
        }

        public int TargetHeight
        {
            get => _targetHeight;
            set => SetProperty(ref _targetHeight, value);
        }

        public int TargetWidth
        {
            get => _targetWidth;
            set => SetProperty(ref _targetWidth, value);
        }

        /// <summary>
        /// JoinImages draws a watermark only when some selected setting has a kind other than None.
        /// </summary>
        private bool IncludeWatermark => WatermarkSettings.Any(setting => setting.IsSelected && setting.Kind != WatermarkSettingKind.None);

        #endregion

        public void InitializeSetting()
        {
            // Prefers the setting whose kind matches the saved kind. First throws if
            // WatermarkSettings is empty.
            var watermarkSetting = WatermarkSettings.FirstOrDefault(setting => setting.Kind == UiSettings.SelectedWatermarkKind) ?? WatermarkSettings.First();

            watermarkSetting.IsSelected = true;
            SelectedWatermarkSetting = watermarkSetting;
            // A setting was just marked selected, so this takes the first selected setting in
            // collection order. That can differ from the one chosen above if another setting was
            // already selected, and the None fallback is then never reached.
            SelectedWatermarkSetting = WatermarkSettings.Any(setting => setting.IsSelected) ? 
                WatermarkSettings.First(setting => setting.IsSelected) :
                WatermarkSettings.First(setting => setting.Kind == WatermarkSettingKind.None);
            _selectedWatermarkSetting.IsSelected = true;

            // Must be paired with FinalizeSetting, or the handler stays attached to UiSettings.
            UiSettings.PropertyChanged += PropertyChangedCallback;
        }

        public void FinalizeSetting()
        {
            UiSettings.PropertyChanged -= PropertyChangedCallback;
        }

        private void PropertyChangedCallback(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Column, header and footer changes move items between header, footer and grid, so
            // both items and size refresh. FillWithBlank only adds or drops placeholders, so the
            // size stays. Width and margin changes only affect the size.
            switch (e.PropertyName)
            {
                case nameof(UiSettings.HorizontalCount):
                case nameof(UiSettings.IncludeHeader):
                case nameof(UiSettings.IncludeFooter):
                    RefreshItems(_previewItems);
                    RefreshTargetSize();
                    break;
                case nameof(UiSettings.FillWithBlank):
                    RefreshItems(_previewItems);
                    break;
                case nameof(UiSettings.ImageWidth):
                case nameof(UiSettings.InnerMarginValue):
                case nameof(UiSettings.OuterMarginValue):
                case nameof(IncludeWatermark):
                    RefreshTargetSize();
                    break;
            }
        }

        public void RefreshRatio(Presentation presentation)
        {
            var slideSize = SlideSizeHelper.GetSlideSize(presentation);

            var slideRatio = slideSize.Height / slideSize.Width;

            _slideRatio = slideRatio;
        }

        public void RefreshItems(List<PreviewItem> previewItems)
        {
            _previewItems = previewItems;

            if (_previewItems == null)
            {
                HeaderItem = null;
                FooterItem = null;
                UniformItems = null;
                return;
            }

            // Works on a copy, so removing the header and footer never changes the caller's list.
            var newItems = previewItems.GetRange(0, previewItems.Count);

            // Stays HorizontalCount unless a header or footer is taken off, in which case it
            // becomes the remaining body count.
            var validCount = UiSettings.HorizontalCount;

            // The header takes the first item and the footer the last. With one item and both
            // options on, the header takes it and the footer stays null.
            if (UiSettings.IncludeHeader && newItems.Count > 0)
            {
                var item = newItems.First();
                HeaderItem = item;
                newItems.Remove(item);
                validCount = newItems.Count;
            }
            else
            {
                HeaderItem = null;
            }

            if (UiSettings.IncludeFooter && newItems.Count > 0)
            {
                var item = newItems.Last();
                FooterItem = item;
                newItems.Remove(item);
                validCount = newItems.Count;
            }
            else
            {
                FooterItem = null;
            }

            // Lowers the column count to the body count, but never to zero. An empty body leaves
            // the count alone, and zero is raised to one.
            if(UiSettings.HorizontalCount > validCount && validCount > 0)
            {
                UiSettings.HorizontalCount = validCount;
            }
            if (UiSettings.HorizontalCount == 0)
            {
                UiSettings.HorizontalCount = 1;
            }

            UiSettings.HorizontalCountMaximum = newItems.Count;
            // The count is clamped into the range from HorizontalCountMinimum to
            // HorizontalCountMaximum, with the minimum winning if they cross.
            _horizontalCountValid = UiSettings.HorizontalCountValid =
                Math.Max(Math.Min(UiSettings.HorizontalCount, UiSettings.HorizontalCountMaximum),
                    UiSettings.HorizontalCountMinimum);

            _itemsCount = newItems.Count;
            // Example: 7 items with header and footer leave 5 body items. With 3 columns that
            // gives 2 rows, 6 cells and 1 empty cell.
            _rowCount = _itemsCount == 0 ? 0 : (int)Math.Ceiling((double)_itemsCount / _horizontalCountValid);
            _itemCount = _horizontalCountValid * _rowCount;
            _emptyItemCount = _itemCount - _itemsCount;

            // Placeholders exist only in the preview list. JoinImages paints empty cells itself
            // from the same flag.
            if (UiSettings.FillWithBlank)
            {
                for (var i = 0; i < _emptyItemCount; i++)
                {
                    newItems.Add(new PreviewItem(_fillImageSource));
                }
            }

            UniformItems = new ObservableCollection<PreviewItem>(newItems);
        }

        public void RefreshTargetSize()
        {
            var imageWidth = UiSettings.ImageWidth;
            var innerMargin = UiSettings.InnerMarginValue;
            var outerMargin = UiSettings.OuterMarginValue;

            _scaleImageWidth = imageWidth * _slideRatio;

            // The cells plus their margins span the same width as one full-width image plus its
            // margins. Example: width 1000, inner margin 10, 3 columns: 1020 / 3 - 20 = 320,
            // height 180 at a 0.5625 ratio.
            _imageFitWidth = (imageWidth + innerMargin * 2) / (double)_horizontalCountValid - innerMargin * 2;
            _imageFitHeight = _imageFitWidth * _slideRatio;

            // Continuing the example with outer margin 20: 1000 + 20 + 40 = 1060, matching 3 cells
            // of 340 plus 40.
            var targetWidth = imageWidth + innerMargin * 2 + outerMargin * 2;

            // Header and footer rows are full width, e.g. 562.5 + 20 = 582.5 each. With 2 body
            // rows of 200, the height truncates to 40 + 582.5 + 400 + 582.5 = 1605.
            var headerHeight = HeaderItem == null ? 0 :  (_scaleImageWidth + innerMargin * 2);
            var footerHeight = FooterItem == null ? 0 : (_scaleImageWidth + innerMargin * 2);

            var bodyImageHeight = _rowCount * (_imageFitHeight + innerMargin * 2);

            var targetHeight = (int)(outerMargin * 2 + headerHeight + bodyImageHeight + footerHeight);

            // A negative height leaves TargetWidth and TargetHeight unchanged.
            if (targetHeight < 0)
                return;

            // The selected watermark setting can adjust the final size. It must not be null, so
            // InitializeSetting has to run before any size refresh.
            var target = _selectedWatermarkSetting
                .RefreshTargetSize(new Size(targetWidth, targetHeight), UiSettings);

            TargetWidth = target.Width;
            TargetHeight = target.Height;
        }

        public bool ValidTargetSize()
        {
            // Either dimension above 65535 fails. Callers check this before JoinImages allocates a
            // bitmap of that size.
            return TargetWidth <= 65535 && TargetHeight <= 65535;
        }

        public int GetScaleHeight(int scaleWidth)
        {
            // Example: width 1280 at ratio 0.5625 gives 720.
            var scaleImageHeight = ToInt32(scaleWidth * _slideRatio);

            using (var bitmap = new Bitmap(scaleWidth, scaleImageHeight))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Side effect: keeps a white image of this size as the source for blank
                // placeholders in RefreshItems.
                _fillImageSource = bitmap.ToBitmapSource();
                return scaleImageHeight;
            }
        }

        public static async Task<Dictionary<int, string>> ExportImages(BusyIndicatorDialogController controller, List<Slide> slides,
            string folderPath, int scaleWidth, int scaleHeight)
        {
            var result = new Dictionary<int, string>();
            var slidesList = slides.ToList();
            var count = slidesList.Count;

            controller.SetMessage(Theme.Extensions.Properties.Resources.Exporting);

            // Cancelling stops the loop and returns the slides exported so far.
            for (var index = 0; index < count && !controller.IsCanceled; index++)
            {
                var slide = slidesList[index];
                var slideId = slide.SlideID;

                // Files are named by slide ID, so slides with the same ID would map to the same
                // path and Add would throw.
                var path = Path.Combine(folderPath, slideId + ".png");

                slide.Export(path, "PNG", scaleWidth, scaleHeight);

                result.Add(slideId, path);

                controller.SetProgress((index + 1d) / count);

                // Yields briefly so the dialog can show progress and register a cancel.
                await Task.Delay(1);
            }

            return result;
        }

        public async Task JoinImages(BusyIndicatorDialogController controller,
            Dictionary<int, string> images, string filePath)
        {
            controller.SetMessage(Theme.Extensions.Properties.Resources.Saving);

            using (var destinationImage = new Bitmap(TargetWidth, TargetHeight))
            using (var g = Graphics.FromImage(destinationImage))
            {
                var imageWidth = UiSettings.ImageWidth;
                double outerMargin = UiSettings.OuterMarginValue;
                double innerMargin = UiSettings.InnerMarginValue;

                // One source rectangle of imageWidth by the scaled height, taken from the top-left
                // of each exported file, is used for every drawn image.
                var headHorizonLocation = GetRectangle(0, 0, imageWidth, _scaleImageWidth);

                var currentX = outerMargin;
                var currentY = outerMargin;

                // The index consumes the file paths in order: the header first, then grid cells
                // row by row, then the footer.
                var imageFilePaths = images.Values.ToList();
                var index = 0;

                // The background colour shows through the margins and through empty cells unless
                // those are painted white.
                g.Clear(UiSettings.Background.Color.ToDrawingColor());
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.High;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                if (HeaderItem != null)
                {
                    var targetPoint = GetRectangle(
                        currentX + innerMargin,
                        currentY + innerMargin,
                        imageWidth, _scaleImageWidth);
                    var imageFilePath = imageFilePaths[index];

                    g.DrawImage(Image.FromFile(imageFilePath),
                        targetPoint,
                        headHorizonLocation, GraphicsUnit.Pixel);
                    ++index;
                    // Body rows start below the header row, including its inner margins.
                    currentY += _scaleImageWidth + innerMargin * 2;
                }

                // On cancel, the remaining cells are skipped, and the existing file is neither
                // deleted nor replaced below.
                for (var j = 0; j < _rowCount && !controller.IsCanceled; j++)
                {
                    for (var i = 0; i < _horizontalCountValid && !controller.IsCanceled; i++)
                    {
                        // Example with 3 columns: row 1, column 2 is cell 5, which is drawn only
                        // if fewer than 5 of the _itemsCount body images come before it.
                        var targetIndex = j * _horizontalCountValid + i;
                        var targetPoint = GetRectangle(
                            currentX + innerMargin,
                            currentY + innerMargin,
                            _imageFitWidth, _imageFitHeight);

                        if (targetIndex < _itemsCount)
                        {
                            using (var gridImage = ImageHelper.FromFile(imageFilePaths[index]))
                            {
                                g.DrawImage(gridImage,
                                    targetPoint,
                                    headHorizonLocation, GraphicsUnit.Pixel);
                            }
                            ++index;
                        }
                        else
                        {
                            if (UiSettings.FillWithBlank)
                            {
                                g.FillRectangle(Brushes.White, targetPoint);
                            }
                        }

                        // Each cell advances by its width plus both inner margins, so columns line
                        // up with the width used in RefreshTargetSize.
                        currentX += _imageFitWidth + innerMargin * 2;

                        // Progress reaches (n−1)/n on the last cell, not 1.
                        controller.SetProgress(targetIndex / (double)_itemCount);

                        await Task.Delay(1);
                    }

                    // Returns to the left edge and moves down one row.
                    currentX = outerMargin;
                    currentY += _imageFitHeight + innerMargin * 2;
                }

                currentX = outerMargin;

                // The footer uses the path after the last body image, so the file list must hold
                // header, body and footer images in that order.
                if (FooterItem != null)
                {
                    var targetWatermarkPoint = GetRectangle(
                        currentX + innerMargin,
                        currentY + innerMargin,
                        imageWidth, _scaleImageWidth);
                    var imageFilePath = imageFilePaths[index];
                    g.DrawImage(Image.FromFile(imageFilePath),
                        targetWatermarkPoint,
                        headHorizonLocation, GraphicsUnit.Pixel);
                    currentY += _scaleImageWidth + innerMargin * 2;
                }

                // Drawn after every image, so the watermark lies on top. The setting gets this
                // object for its layout values.
                if(IncludeWatermark)
                    SelectedWatermarkSetting?.DrawWatermark(g, this);

                // The image is always JPEG-encoded at quality 100, whatever extension filePath
                // has.
                const long quality = 100;

                var imageCodecInfo = GetEncoder(ImageFormat.Jpeg);
                var encoder = Encoder.Quality;
                var encoderParameters = new EncoderParameters(1);
                var encoderParameter = new EncoderParameter(encoder, quality);
                encoderParameters.Param[0] = encoderParameter;
                if (controller.IsCanceled)
                {
                    return;
                }

                // Any existing file is removed only here, after the cancel check.
                if (File.Exists(filePath))
                {
                    FileHelper.DeleteFile(filePath);
                }

                destinationImage.Save(filePath, imageCodecInfo, encoderParameters);
            }
        }

        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Searches the installed codecs by format GUID and returns null if none matches.
            // SingleOrDefault throws if more than one matches.
            return ImageCodecInfo.GetImageDecoders().SingleOrDefault(c => c.FormatID == format.Guid);
        }

        public static Rectangle GetRectangle(double x, double y, double width, double height)
        {
            // Each value is rounded separately, so adjacent rectangles can differ by a pixel in
            // position or size.
            return new Rectangle(ToInt32(x), ToInt32(y), ToInt32(width), ToInt32(height));
        }

        private static int ToInt32(double a)
        {
            // Math.Round rounds midpoints to even by default: 2.5 becomes 2 and 3.5 becomes 4.
            return (int) Math.Round(a);
        }

    }
}
