/*
 * Holds the settings for an image watermark: a list of image file names stored in a folder under
 * the application base directory, the selected name, and opacity, rotation, margin and size values
 * exposed through change-notifying properties. The constructor and LoadSetting fill the list, and
 * the two commands copy picked files into that folder or delete them, saving after each change.
 * GetWatermarkBrush rebuilds CachedWatermark whenever the cache key changes, loading the selected
 * file and rendering it rotated, capped, padded and faded onto a new canvas, then tiles it as a
 * WPF brush. DrawWatermark tiles the same CachedWatermark with GDI+ and draws nothing while it is
 * still null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MvvmCross.Commands;
using Newtonsoft.Json;
using static garriTra.Helpers.ImageHelper.BitmapHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.ShapesHelper;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using GraphicsUnit = System.Drawing.GraphicsUnit;
using SizeF = System.Drawing.SizeF;
using Size = System.Windows.Size;
using Rect = System.Windows.Rect;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class ImageWatermarkSettings : BaseWatermarkSettings
    {
        private IMvxCommand addImagesCommand;
        private IMvxCommand<string> deleteImageCommand;

        private double margin;
        private double opacity;
        private float rotation;
        private string selectedImage;
        private int size;
        /// <summary>
        /// Set once by the static constructor to a "Watermarks" folder beside the application's
        /// base directory.
        /// </summary>
        private static readonly string WatermarksFolderFieldValue;
        /// <summary>
        /// After construction this list ends with a null entry, and AddImagesCommandAction inserts
        /// new names in front of it.
        /// </summary>
        private ObservableCollection<string> images;

        /// <summary>
        /// Any argument left null takes a default: opacity 50, rotation 0, margin 0 and size 100.
        /// </summary>
        [JsonConstructor]
        public ImageWatermarkSettings(List<string> images = null,
            string selectedImage = null,
            double? opacity = null,
            float? rotation = null,
            double? margin = null,
            int? size = null,
            WatermarkSettingKind kind = WatermarkSettingKind.Image) : base(kind, true)
        {
            // Slider ranges and display formats; OpacityMinimum and MinimumRotation are never
            // assigned, so they stay 0.
            OpacityInterval = 0.1;
            OpacityMaximum = 100;
            OpacityStringFormat = "0 '%'";
            MarginInterval = 0.1;
            MarginMaximum = 100;
            MarginMinimum = -50;
            MarginStringFormat = "0 '%'";
            RotationInterval = 0.1;
            MaximumRotation = 360;
            RotationStringFormat = "0 '°'";
            SizeInterval = 1;
            SizeMaximum = 1000;
            SizeMinimum = 1;
            SizeStringFormat = "0 'px'";

            Opacity = opacity ?? 50;
            Rotation = rotation ?? 0;
            Margin = margin ?? 0;
            // Size is written to its field directly, unlike the other values, which go through
            // their setters.
            this.size = size ?? 100;

            List<string> internalImages = new List<string>();
            // When the folder has to be created, any names passed in are dropped, since a new
            // folder cannot hold their files.
            if (!Directory.Exists(WatermarksFolder))
            {
                Directory.CreateDirectory(WatermarksFolder);
            }
            else
            {
                if (images != null)
                {
                    // Only names for which ToAbsolutePath returns a non-null path inside the
                    // watermark folder are kept.
                    internalImages.AddRange(images.Where(imageName => Converters.FilenameToPathConverter
                                                                          .ToAbsolutePath(imageName, WatermarksFolder) != null));
                }
            }

            internalImages.Add(null);
            Images = new ObservableCollection<string>(internalImages);
            // A selection is kept only if it is in the list, and null always is. With no stored
            // images the list is just [null], so the selection becomes null.
            SelectedImage = internalImages.Contains(selectedImage) ? selectedImage : Images.FirstOrDefault();
        }

        static ImageWatermarkSettings()
        {
            WatermarksFolderFieldValue = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Watermarks");
        }

        public static string WatermarksFolder => WatermarksFolderFieldValue;

        [DataMember]
        public ObservableCollection<string> Images
        {
            get => images;
            private set => images = value;
        }

        [DataMember]
        public string SelectedImage
        {
            get => selectedImage;
            set => SetProperty(ref selectedImage, value);
        }

        [DataMember]
        public double Opacity
        {
            get => opacity;
            set => SetProperty(ref opacity, value);
        }

        [DataMember]
        public float Rotation
        {
            get => rotation;
            set => SetProperty(ref rotation, value);
        }

        [DataMember]
        public double Margin
        {
            get => margin;
            set => SetProperty(ref margin, value);
        }

        [DataMember]
        public int Size
        {
            get => size;
            set => SetProperty(ref size, value);
        }

        /// <summary>
        /// Both commands are created lazily on first access and then reused.
        /// </summary>
        public IMvxCommand AddImagesCommand => addImagesCommand ??= new MvxCommand(AddImagesCommandAction);

        public IMvxCommand<string> DeleteImageCommand => deleteImageCommand ??= new MvxCommand<string>(DeleteImageAction);

        public double OpacityInterval { get; }

        public double OpacityMaximum { get; }

        public double OpacityMinimum { get; }

        public string OpacityStringFormat { get; }

        public double MarginInterval { get; }

        public double MarginMaximum { get; }

        public double MarginMinimum { get; }

        public string MarginStringFormat { get; }

        public double RotationInterval { get; }

        public double MaximumRotation { get; }

        public double MinimumRotation { get; }

        public string RotationStringFormat { get; }

        public double SizeInterval { get; }

        public double SizeMaximum { get; }

        public double SizeMinimum { get; }

        public string SizeStringFormat { get; }

        /// <summary>
        /// Each chosen file is copied into WatermarksFolder under a name from
        /// Path.GetRandomFileName, and only that bare name goes into Images.
        /// </summary>
        private void AddImagesCommandAction()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                Multiselect = true,
                CheckFileExists = true
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            List<string> fileNames = openFileDialog.FileNames.ToList();
            if (!fileNames.Any())
            {
                return;
            }

            foreach (string fileName in fileNames)
            {
                string newFileName = Path.GetRandomFileName();
                string newFilePath = Path.Combine(WatermarksFolder, newFileName);
                File.Copy(fileName, newFilePath);
                // Inserting at Count - 1 keeps the trailing entry last: [a, null] plus b gives [a,
                // b, null].
                Images?.Insert(Images.Count - 1, newFileName);
            }

            // An existing selection is left alone; only an empty one is replaced, by the first
            // entry.
            if (SelectedImage == null)
            {
                SelectedImage = Images?.FirstOrDefault();
            }

            SaveSetting();
        }

        /// <summary>
        /// The file is removed from the watermark folder before its name leaves the list, and the
        /// result is saved.
        /// </summary>
        private void DeleteImageAction(string imageName)
        {
            File.Delete(Converters.FilenameToPathConverter.ToAbsolutePath(imageName, WatermarksFolder));

            Images.Remove(imageName);
            SaveSetting();
        }

        /// <summary>
        /// Reads the JSON setting under SettingKey, falling back to a default-constructed instance,
        /// then copies each value across, using the setters for all but Images.
        /// </summary>
        public override void LoadSetting()
        {
            ImageWatermarkSettings settings =
                Properties.Settings.Default.GetJsonSetting(SettingKey, true, new ImageWatermarkSettings());
            Images = new ObservableCollection<string>(settings.Images);
            SelectedImage = settings.SelectedImage;
            Opacity = settings.Opacity;
            Rotation = settings.Rotation;
            Margin = settings.Margin;
            Size = settings.Size;
        }

        /// <summary>
        /// Tiles CachedWatermark from the top-left corner. With a target width of 250 and a tile
        /// width of 100, columns is 3, so tiles start at x 0, 100 and 200 and the last one reaches
        /// past the target.
        /// </summary>
        public override void DrawWatermark(Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
            if (CachedWatermark == null)
            {
                return;
            }

            double columns = Math.Ceiling(joinImagesSettings.TargetWidth / (double) CachedWatermark.Width);
            double rows = Math.Ceiling(joinImagesSettings.TargetHeight / (double) CachedWatermark.Height);

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    graphics.DrawImage(CachedWatermark,
                        new PointF(CachedWatermark.Width * (float) column, CachedWatermark.Height * (float) row));
                }
            }
        }

        public override Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            // When the cache key changed, CachedWatermark is replaced by the rotated, sized, faded
            // version before the brush is built.
            if (RefreshCachedWatermark(joinImagesSettings))
            {
                // Null when nothing is selected or the selected name resolves to no path, and then
                // no brush is built.
                Bitmap? secondStepRender = GetWatermarkBitmap(joinImagesSettings);
                if (secondStepRender == null)
                {
                    return null;
                }

                // RenderOpacity disposes the loaded bitmap and returns a new one, which becomes
                // the cache.
                CachedWatermark = RenderOpacity(secondStepRender);
            }

            Bitmap? watermarkImage = CachedWatermark;
            // The viewport uses absolute units, so each tile is exactly the cached bitmap's pixel
            // size.
            ImageBrush watermarkBrush = new ImageBrush(watermarkImage?.ToBitmapSource())
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.Uniform,
                Viewport = new Rect(0, 0, CachedWatermark.Width, CachedWatermark.Height),
                ViewportUnits = BrushMappingMode.Absolute
            };
            return watermarkBrush;
        }

        /// <summary>
        /// Loads a new Bitmap from the selected file on each call. The caller owns it, and
        /// RenderOpacity disposes it.
        /// </summary>
        public virtual Bitmap? GetWatermarkBitmap(JoinImagesSettings joinImagesSettings)
        {
            string imagePath = selectedImage;
            if (imagePath == null)
            {
                return null;
            }

            string newPath = Converters.FilenameToPathConverter.ToAbsolutePath(imagePath, WatermarksFolder);

            return newPath != null ? new Bitmap(newPath) : null;
        }

        /// <summary>
        /// Lists the values that change the rendered tile, so changing any of them forces a
        /// rebuild. The join settings are not part of the key.
        /// </summary>
        protected override List<object>? GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings) =>
            new List<object>() {selectedImage, Opacity, Rotation, Margin, Size};

        /// <summary>
        /// Builds the final tile: a canvas sized from the rotated box, the size cap and the margin,
        /// with the faded picture drawn rotated at its centre. The input bitmap is always disposed.
        /// </summary>
        private Bitmap RenderOpacity(Bitmap watermarkImage)
        {
            Bitmap otherImageCopy = watermarkImage;
            try
            {
                // The width and height of the box GetRectWithRotation returns for the picture's
                // size and the current rotation set the starting canvas size.
                Rect rotatedRect = new Rect(new Size(otherImageCopy.Width, otherImageCopy.Height))
                                       .GetRectWithRotation(rotation);
                SizeF newSize = new SizeF((float) rotatedRect.Width, (float) rotatedRect.Height);
                // Kept so the height can follow the width when the size cap applies.
                double imageScale = rotatedRect.Width / rotatedRect.Height;
                double drawScale = 1;

                // Only the width is capped; the height follows the rotated box's aspect ratio and
                // the picture shrinks with it. With size 100 and a 200x100 picture, the canvas
                // becomes 100x50 before the margin.
                if (newSize.Width > size)
                {
                    drawScale = size / rotatedRect.Width;
                    newSize.Width = size;
                    newSize.Height = (float) (size / imageScale);
                }

                // Margin is a percentage added to both axes of the canvas but not to the picture.
                // Margin 20 turns 100x50 into 120x60, and -50 halves each axis, which crops the
                // picture.
                double marginScale = margin / 100d;
                newSize.Width = (float) (newSize.Width * (1d + marginScale));
                newSize.Height = (float) (newSize.Height * (1d + marginScale));

                // Guards against a canvas under one pixel. The smaller axis becomes 1 and the
                // other the ratio between them, so 0.5x0.2 becomes 2.5x1 and then a 2x1 bitmap.
                if (newSize.Width < 1 || newSize.Height < 1)
                {
                    float smallerAxis = newSize.Width > newSize.Height ? newSize.Height : newSize.Width;
                    float otherScale = (newSize.Width < newSize.Height ? newSize.Height : newSize.Width) / smallerAxis;
                    smallerAxis = 1;
                    bool isLargerThan1 = newSize.Width > newSize.Height;
                    newSize.Width = isLargerThan1 ? otherScale : smallerAxis;
                    newSize.Height = isLargerThan1 ? smallerAxis : otherScale;
                }

                Bitmap finalImage = new Bitmap((int) newSize.Width, (int) newSize.Height);
                using (Graphics graphics = Graphics.FromImage(finalImage))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    var matrix = new System.Drawing.Drawing2D.Matrix();

                    // Rotating about the canvas centre lets the centred picture turn in place.
                    matrix.RotateAt(rotation, new Point((int) (newSize.Width / 2), (int) (newSize.Height / 2)));

                    graphics.Transform = matrix;

                    // This local shadows the field. Opacity 50 gives 0.5, which Matrix33 uses to
                    // scale each pixel's alpha.
                    double opacity = this.opacity / 100d;
                    ImageAttributes imageAttributes = new ImageAttributes();
                    imageAttributes.SetColorMatrix(new ColorMatrix() {Matrix33 = (float) opacity},
                        ColorMatrixFlag.Default,
                        ColorAdjustType.Bitmap);

                    // The picture is drawn centred on the canvas, scaled down by the same factor
                    // as the canvas when the size cap shrank it.
                    int drawWidth = (int) (otherImageCopy.Width * drawScale);
                    int drawHeight = (int) (otherImageCopy.Height * drawScale);
                    // Offsets centre the picture: a 120x60 canvas with a 100x50 picture draws at
                    // (10, 5).
                    graphics.DrawImage(otherImageCopy,
                        new Rectangle((int) (newSize.Width - drawWidth) / 2,
                            (int) (newSize.Height - drawHeight) / 2,
                            drawWidth,
                            drawHeight),
                        0,
                        0,
                        otherImageCopy.Width,
                        otherImageCopy.Height,
                        GraphicsUnit.Pixel,
                        imageAttributes);
                }

                return finalImage;
            }
            finally
            {
                // Runs even when rendering throws, so the caller must not use the bitmap it passed
                // in afterwards.
                otherImageCopy.Dispose();
            }
        }
    }
}
