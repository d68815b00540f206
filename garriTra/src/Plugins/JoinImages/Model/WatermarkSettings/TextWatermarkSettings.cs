/*
 * Holds a text watermark's text, font color and background color, and renders them into a cached
 * bitmap strip laid along the bottom of the joined image. GetWatermarkBrush rebuilds that bitmap
 * when RefreshCachedWatermark reports a change and wraps it for the WPF preview. DrawWatermark
 * only paints whatever bitmap is cached, so it draws nothing while none exists. The three values
 * are data members restored from JSON by LoadSetting, and RefreshTargetSize grows the target
 * height to leave room for the strip.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Helpers;
using MvvmCross.Commands;
using Newtonsoft.Json;
using ColorConverter = System.Windows.Media.ColorConverter;
using ImageBrush = System.Windows.Media.ImageBrush;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using MediaColor = System.Windows.Media.Color;
using static garriTra.Plugins.JoinImages.Helpers.ColorPickerHelper;
using Bitmap = System.Drawing.Bitmap;
using StringFormat = System.Drawing.StringFormat;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContractAttribute]
    public class TextWatermarkSettings : BaseWatermarkSettings
    {
        public const int DefaultWatermarkHeight = 30;

        private SolidColorBrush _backgroundColor;
        private IMvxCommand? _changeBackgroundColorCommand;
        private IMvxCommand? _changeFontColorCommand;
        private SolidColorBrush _fontColor;
        private string _watermarkText;

        public TextWatermarkSettings() : this(null, null, null)
        {
        }

        /// <summary>
        /// Json.NET builds instances through this constructor, and any value absent from the JSON
        /// falls back to opaque black text, white background at alpha 0x33 and the default text.
        /// </summary>
        [JsonConstructor]
        public TextWatermarkSettings(SolidColorBrush? fontColor = null, SolidColorBrush? backgroundColor = null,
            string? watermarkText = null) : base(WatermarkSettingKind.Text)
        {
            _fontColor = fontColor ?? new SolidColorBrush((MediaColor)ColorConverter.ConvertFromString("#FF000000"));
            _backgroundColor = backgroundColor ?? new SolidColorBrush((MediaColor)ColorConverter.ConvertFromString("#33FFFFFF"));
            _watermarkText = watermarkText ?? "WATERMARK";
        }

        [DataMember]
        public SolidColorBrush FontColor
        {
            get => _fontColor;
            set => SetProperty(ref _fontColor, value);
        }

        [DataMember]
        public SolidColorBrush BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        [DataMember]
        public string WatermarkText
        {
            get => _watermarkText;
            set => SetProperty(ref _watermarkText, value);
        }

        /// <summary>
        /// The command is created on first access and then reused; it assigns the picked brush
        /// back, or the unchanged brush when the picker is cancelled.
        /// </summary>
        public IMvxCommand ChangeFontColorCommand =>
            _changeFontColorCommand ??= new MvxCommand(ChangeFontColorCommandExecute);

        private void ChangeFontColorCommandExecute()
        {
            FontColor = ShowDialog(FontColor);
        }

        public IMvxCommand ChangeBackgroundColorCommand =>
            _changeBackgroundColorCommand ??= new MvxCommand(ChangeBackgroundColorCommandExecute);

        private void ChangeBackgroundColorCommandExecute()
        {
            BackgroundColor = ShowDialog(BackgroundColor);
        }

        public override void DrawWatermark(Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
            double widthPadding = joinImagesSettings.UiSettings.OuterMarginValue;
            double heightPadding = joinImagesSettings.UiSettings.InnerMarginValue;
            // The sum of the outer and inner margins is truncated to an int, so margins of 10.6
            // and 4.5 give 15.
            int horizontalMoveDistance = (int)(widthPadding + heightPadding);

            // 水印初始位置
            int x = 0;
            // Places the strip just above the bottom inset; with TargetHeight 500 and inset 15 it
            // is drawn at y = 500 - 30 - 15 - 1 = 454.
            int y = joinImagesSettings.TargetHeight - DefaultWatermarkHeight - horizontalMoveDistance - 1;

            // The bitmap is drawn at its own pixel size from the left edge.
            if (CachedWatermark is not null)
            {
                graphics.DrawImage(CachedWatermark, x, y);
            }
        }

        public override System.Windows.Media.Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            // When this returns false, the existing cached bitmap is reused unchanged.
            if (RefreshCachedWatermark(joinImagesSettings))
            {
                double widthPadding = joinImagesSettings.UiSettings.OuterMarginValue;
                double heightPadding = joinImagesSettings.UiSettings.InnerMarginValue;
                int horizontalMoveDistance = (int)(widthPadding + heightPadding);

                double allWidth = joinImagesSettings.TargetWidth;
                // The bitmap spans the full target width and is as tall as the strip plus both
                // margins, for example 30 + 5 + 10 = 45 pixels, though only the top 30 rows stay
                // visible after the clearing below.
                var allHeight = DefaultWatermarkHeight + heightPadding + widthPadding;
                StringFormat stringFormat = new();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                var font = new Font("黑体", 15f, FontStyle.Regular);
                SolidBrush watermarkBrush = new SolidBrush(FontColor.Color.ToDrawingColor());

                // The int casts truncate any fractional width or height.
                Bitmap watermarkBitmap = new((int)allWidth, (int)allHeight);
                Graphics graphics = Graphics.FromImage(watermarkBitmap);
                try
                {
                    graphics.Clear(BackgroundColor.Color.ToDrawingColor());
                    // The text is centered on a point shifted right by the margin sum, at y 15,
                    // which is half the 30-pixel strip. With a width of 800 and a margin sum of
                    // 15, the center is at x = 415.
                    graphics.DrawString(WatermarkText, font, watermarkBrush, (float)(allWidth / 2) + horizontalMoveDistance, 15f,
                        stringFormat);
                    // SourceCopy makes the transparent fills replace pixels; under SourceOver a
                    // transparent brush would leave them as they are.
                    graphics.CompositingMode = CompositingMode.SourceCopy;
                    var clearBrush = new SolidBrush(System.Drawing.Color.Transparent);
                    // 左边
                    graphics.FillRectangle(clearBrush,
                        new Rectangle(0, 0, horizontalMoveDistance, DefaultWatermarkHeight));
                    // 右边
                    graphics.FillRectangle(clearBrush,
                        new Rectangle(watermarkBitmap.Width - horizontalMoveDistance, 0,
                            horizontalMoveDistance, DefaultWatermarkHeight));
                    // Clears every row below the 30-pixel strip, so the margin rows of the bitmap
                    // stay transparent.
                    graphics.FillRectangle(clearBrush,
                        new Rectangle(0, DefaultWatermarkHeight, watermarkBitmap.Width,
                            watermarkBitmap.Height - DefaultWatermarkHeight));
                    // 重置状态
                    graphics.CompositingMode = CompositingMode.SourceOver;
                    // The cache is replaced only after all drawing succeeds; if drawing throws,
                    // the previous bitmap stays cached.
                    CachedWatermark = watermarkBitmap;
                }
                finally
                {
                    // Only the Graphics is disposed, because the bitmap lives on as the cache.
                    graphics?.Dispose();
                }
            }

            // When nothing is cached, the null-conditional yields a brush with no image source.
            ImageBrush brush = new ImageBrush(CachedWatermark?.ToBitmapSource());
            // 平铺缩放调整
            brush.Stretch = System.Windows.Media.Stretch.None;
            // With no stretching and left/bottom alignment, the strip shows at actual size in the
            // lower-left corner, roughly where DrawWatermark places it.
            brush.AlignmentX = System.Windows.Media.AlignmentX.Left;
            brush.AlignmentY = System.Windows.Media.AlignmentY.Bottom;
            return brush;
        }

        public override void LoadSetting()
        {
            // Values are copied one by one onto this instance, so existing bindings and commands
            // keep pointing at the same object.
            var value = Properties.Settings.Default.GetJsonSetting(SettingKey, true, new TextWatermarkSettings());
            FontColor = value.FontColor;
            BackgroundColor = value.BackgroundColor;
            WatermarkText = value.WatermarkText;
        }

        public override Size RefreshTargetSize(Size constraint, UiSettings uiSettings)
        {
            // Adds the strip height plus twice the inner margin, less one: with an inner margin of
            // 5, a height of 400 becomes 400 + 30 + 10 - 1 = 439. Size is a struct, so the caller
            // sees the change only through the returned copy.
            constraint.Height += DefaultWatermarkHeight + uiSettings.InnerMarginValue * 2 - 1;
            return constraint;
        }

        protected override List<object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings)
        {
            // Lists every value the bitmap depends on, so a change to the margins, width, colors
            // or text invalidates the cache. TargetHeight is left out because the bitmap's size
            // does not depend on it.
            return new List<object>()
            {
                joinImagesSettings.UiSettings.OuterMarginValue,
                joinImagesSettings.UiSettings.InnerMarginValue,
                joinImagesSettings.TargetWidth,
                FontColor,
                BackgroundColor,
                WatermarkText,
            };
        }
    }
}
