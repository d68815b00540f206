/*
 * Builds a repeating image watermark from pictures the user copies into a Watermarks folder under
 * the product data folder. Images are listed by file name with a trailing null entry. The
 * constructor and LoadSetting restore the list, selection, opacity, rotation, margin and size cap.
 * GetWatermarkBrush rebuilds the cached tile only when the cache key changes: it rotates the
 * picture, caps the tile width, pads the tile by the margin and applies the opacity. The WPF brush
 * then tiles the result for preview, and DrawWatermark paints the same tile in a grid over the
 * output, but only after GetWatermarkBrush has built it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using garriTra.Core;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Converters;
using garriTra.Plugins.JoinImages.Properties;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

using Newtonsoft.Json;

using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class ImageWatermarkSettings : BaseWatermarkSettings
    {
        /// <summary>
        /// Resolved once per process; the constructor creates the folder when it is missing.
        /// </summary>
        public static string WatermarksFolder { get; } = Path.Combine(ProductPaths.DataFolder, "Watermarks");

        private IMvxCommand _addImagesCommand;
        private Single _angle;
        private IMvxCommand _deleteImageCommand;
        private Double _offset;
        private Double _opacity;
        private String _selectedImage;
        private Int32 _size;

        public ImageWatermarkSettings() : this(null, null) { }

        [JsonConstructor]
        public ImageWatermarkSettings(List<String> images, String selectedImage, Double opacity = 50, Single rotation = 0, Double margin = 0, Int32 size = 1000) :
            base(WatermarkSettingKind.Image, true)
        {
            this.Opacity = opacity;
            this.Rotation = rotation;
            this.Margin = margin;
            // Assigns the backing field directly, so Size raises no change notification here,
            // unlike the other values.
            this._size = size;

            var imageCollection = new List<String>();
            if (Directory.Exists(WatermarksFolder))
            {
                // Keeps only names that resolve to files existing in the folder, so entries whose
                // files are gone are dropped; a null list gives an empty list.
                imageCollection = images?.Where(imageName => Converters.FilenameToPathConverter.ToAbsolutePath(imageName, WatermarksFolder) != null).ToList() ?? new List<String>();
            }
            else
            {
                // When the folder is missing, every stored name is discarded because none could
                // resolve, and the folder is created for later copies.
                Directory.CreateDirectory(WatermarksFolder);
            }
            // The trailing null entry always stays last; AddImages inserts before it. With no
            // valid images the list is just a single null.
            this.Images = new ObservableCollection<String>(imageCollection)
            {
                null,
            };
            // Falls back to the first entry, which is the trailing null when no image survived, so
            // SelectedImage can be null after construction.
            this.SelectedImage = imageCollection.Contains(selectedImage) ? selectedImage : this.Images.FirstOrDefault();
        }

        [DataMember]
        public ObservableCollection<String> Images { get; private set; }

        [DataMember]
        public String SelectedImage
        {
            get { return this._selectedImage; }
            set { this.SetProperty(ref this._selectedImage, value); }
        }

        [DataMember]
        public Double Opacity
        {
            get { return this._opacity; }
            set { this.SetProperty(ref this._opacity, value); }
        }

        [DataMember]
        public Single Rotation
        {
            get { return this._angle; }
            set { this.SetProperty(ref this._angle, value); }
        }

        [DataMember]
        public Double Margin
        {
            get { return this._offset; }
            set { this.SetProperty(ref this._offset, value); }
        }

        [DataMember]
        public Int32 Size
        {
            get { return this._size; }
            set { SetProperty(ref this._size, value); }
        }

        #region UI bindings

        /// <summary>
        /// The ranges are in percent: Opacity 50 means half alpha, and Margin -50 halves the tile
        /// in each direction.
        /// </summary>
        public Double OpacityInterval { get; } = 0.1;
        public Double OpacityMaximum { get; } = 100;
        public Double OpacityMinimum { get; } = 0;
        public String OpacityStringFormat { get; } = "{0:0.0}%";

        public Double MarginInterval { get; } = 0.1;
        public Double MarginMaximum { get; } = 100;
        public Double MarginMinimum { get; } = -50;
        public String MarginStringFormat { get; } = "{0:0.0}%";

        public Double RotationInterval { get; } = 0.1;
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public Double MaximumRotation { get; } = 360d;
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public Double MinimumRotation { get; } = 0d;
        public String RotationStringFormat { get; } = "{0:0.0}°";

        public Double SizeInterval { get; } = 1d;
        /// <summary>
        /// Size caps the tile width in pixels before the margin is added; the default of 1000
        /// equals this maximum.
        /// </summary>
        public Double SizeMaximum { get; } = 1000d;
        public Double SizeMinimum { get; } = 1d;
        public String SizeStringFormat { get; } = "{0:0}";

        public IMvxCommand AddImagesCommand
        {
            // Created on first access and reused afterwards.
            get { return this._addImagesCommand ?? (this._addImagesCommand = new MvxCommand(this.AddImages)); }
        }

        public IMvxCommand<String> DeleteImageCommand
        {
            get { return (IMvxCommand<String>)(this._deleteImageCommand ?? (this._deleteImageCommand = new MvxCommand<String>(this.DeleteImage))); }
        }

        #endregion

        /// <summary>
        /// Lists only the values that shape the tile. The target size is absent because
        /// DrawWatermark and the brush repeat one tile to cover any size.
        /// </summary>
        protected override List<Object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings) =>
            new List<Object>
            {
                this.SelectedImage,
                this._opacity,
                this._angle,
                this._offset,
                this._size
            };

        #region Events

        private void AddImages()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Filter = Resources.JoinImages_WatermarkImageFilter,
                Multiselect = true,
                CheckFileExists = true
            };
            // Cancelling the dialog leaves both the list and the saved settings unchanged.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var files = dlg.FileNames.ToList();
            if (!files.Any())
            {
                return;
            }

            foreach (var fullFilename in files)
            {
                // Each copy gets a random name, so original names are not kept and the same source
                // file added twice becomes two separate entries.
                var filename = System.IO.Path.GetRandomFileName();
                var fullFilenameCopyTo = System.IO.Path.Combine(WatermarksFolder, filename);
                File.Copy(fullFilename, fullFilenameCopyTo);
                // Inserting at Count - 1 keeps the trailing null at the end.
                this.Images.Insert(this.Images.Count - 1, filename);
            }

            if (this.SelectedImage == null)
            {
                // The first entry is now a real image, since at least one has been inserted ahead
                // of the null.
                this.SelectedImage = this.Images.FirstOrDefault();
            }
            // Saves at once, so the copied files stay listed in later sessions.
            this.SaveSetting();
        }

        private void DeleteImage(String image)
        {
            // Deletes the file from disk first, then drops its entry and saves the shortened list.
            File.Delete(Converters.FilenameToPathConverter.ToAbsolutePath(image, WatermarksFolder));
            this.Images.Remove(image);
            this.SaveSetting();
        }

        #endregion

        /// <summary>
        /// Size is copied from the loaded settings along with the other values.
        /// </summary>
        public override void LoadSetting()
        {
            var settings = SettingsHelper.LoadJsonSetting<ImageWatermarkSettings>(Settings.Default, this.SettingKey);

            // Values are copied onto this instance so that existing bindings to the object stay
            // attached; Images alone gets a new collection object.
            this.Images = new ObservableCollection<String>(settings.Images.ToList());
            this.SelectedImage = settings.SelectedImage;
            this.Opacity = settings.Opacity;
            this.Rotation = settings.Rotation;
            this.Margin = settings.Margin;
            this.Size = settings.Size;
        }

        public override void DrawWatermark(System.Drawing.Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
            // Nothing is drawn until GetWatermarkBrush has built a tile.
            if (this.CachedWatermark == null)
            {
                return;
            }
            // Ceiling covers partial tiles at the right and bottom. For example, a target 1920 px
            // wide with a 500 px tile gives 3.84, which rounds up to 4 columns, and the last
            // column runs past the edge.
            var horizontalCount = Math.Ceiling(((Double)joinImagesSettings.TargetWidth) / this.CachedWatermark.Width);
            var verticalCount = Math.Ceiling(((Double)joinImagesSettings.TargetHeight) / this.CachedWatermark.Height);
            for (var rowIndex = 0; rowIndex < verticalCount; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < horizontalCount; columnIndex++)
                {
                    // Tiles start at the origin and touch each other; any spacing comes from the
                    // margin already built into the tile.
                    graphics.DrawImage(this.CachedWatermark, new PointF(this.CachedWatermark.Width * columnIndex, this.CachedWatermark.Height * rowIndex));
                }
            }
        }

        public override Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            // Rebuilds only when the key changed or no tile exists; in that case the old tile has
            // already been released.
            if (this.RefreshCachedWatermark(joinImagesSettings))
            {
                var watermarkBitmap = this.GetWatermarkBitmap(joinImagesSettings);
                if (watermarkBitmap == null)
                {
                    // The cache stays empty here, so the next call retries even if the key has not
                    // changed.
                    return null;
                }

                // GetExtendedRotatedWatermark disposes the raw bitmap; only the finished tile is
                // cached.
                this.CachedWatermark = this.GetExtendedRotatedWatermark(watermarkBitmap);
            }

            // A viewport in absolute pixels, sized to the tile, makes the preview repeat at the
            // same pitch DrawWatermark uses.
            return new ImageBrush(this.CachedWatermark.ToBitmapSource())
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.Uniform,
                Viewport = new Rect(0, 0, this.CachedWatermark.Width, this.CachedWatermark.Height),
                ViewportUnits = BrushMappingMode.Absolute
            };
        }

        #region IMPORTANT PART

        /// <summary>
        /// Virtual so a subclass can supply the picture differently. It returns null when the
        /// selected name is null, blank or no longer on disk.
        /// </summary>
        public virtual Bitmap GetWatermarkBitmap(JoinImagesSettings joinImagesSettings)
        {
            var filePath = Converters.FilenameToPathConverter.ToAbsolutePath(this.SelectedImage, WatermarksFolder);
            if (filePath != null)
            {
                return filePath.FromFile();
            }
            return null;
        }

        /// <summary>
        /// Takes ownership of source and disposes it. It returns a transparent tile sized to the
        /// picture's rotated bounds, capped to Size in width and scaled by Margin percent, with the
        /// picture drawn centred at Opacity.
        /// </summary>
        private Bitmap GetExtendedRotatedWatermark(Bitmap source)
        {
            using (source)
            {

                // The bounds returned here set the tile's size and aspect ratio before the margin
                // is applied.
                Rect rect = RectHelper.GetRectWithRotation(new Rect(new System.Windows.Size(source.Width, source.Height)), this.Rotation);

                Double ratio = rect.Width / rect.Height;
                SizeF size = new SizeF((Single)rect.Width, (Single)rect.Height);
                Double scale = 1;
                // Only the width is checked. For example, rotated bounds of 1500x900 with Size
                // 1000 give scale 0.667 and a 1000x600 tile, while a tall 400x2000 box is never
                // reduced.
                if (size.Width > this.Size)
                {
                    scale = this.Size / rect.Width;
                    size.Width = this.Size;
                    size.Height = (Single)(this.Size / ratio);
                }

                // Margin scales both sides by the same percentage. For example, Margin 20 turns
                // 1000x600 into 1200x720, while a negative margin makes the tile smaller than the
                // picture, which is then cropped.
                Double margin = this.Margin / 100;
                size.Width = (Single)(size.Width * (1 + margin));
                size.Height = (Single)(size.Height * (1 + margin));

                // Both dimensions are truncated to whole pixels.
                Bitmap result = new Bitmap((Int32)size.Width, (Int32)size.Height);
                using (Graphics g = Graphics.FromImage(result))
                {
                    g.Clear(Color.Transparent);
                    g.InterpolationMode = InterpolationMode.High;

                    Matrix matrix = new Matrix();
                    // The rotation pivots on the tile centre (rounded down to whole pixels), so
                    // the picture turns in place and stays centred.
                    matrix.RotateAt(this.Rotation, new PointF((Int32)(size.Width / 2), (Int32)(size.Height / 2)));
                    g.Transform = matrix;

                    // Matrix33 scales the alpha channel. For example, Opacity 50 draws every pixel
                    // at half its own alpha, so transparent areas stay transparent.
                    Double opacity = this.Opacity / 100;
                    ColorMatrix cm = new ColorMatrix
                    {
                        Matrix33 = (Single)opacity
                    };
                    ImageAttributes ia = new ImageAttributes();
                    ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    // The logo is drawn centred in the tile. When the Size cap shrank the tile,
                    // the logo is scaled down by the same factor.
                    Int32 drawWidth = (Int32)(source.Width * scale);
                    Int32 drawHeight = (Int32)(source.Height * scale);
                    // The destination rectangle centres the scaled picture before the rotation
                    // transform is applied to it.
                    g.DrawImage(source, new Rectangle((Int32)(size.Width - drawWidth) / 2, (Int32)(size.Height - drawHeight) / 2, drawWidth, drawHeight), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, ia);
                    // Returning inside the using blocks disposes the Graphics and the source but
                    // not the result, which the caller now owns.
                    return result;
                }
            }
        }
        #endregion
    }
}
