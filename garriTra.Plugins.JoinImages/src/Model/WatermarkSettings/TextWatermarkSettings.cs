/*
 * Builds a text watermark as a strip along the bottom of the joined image. The strip is a
 * fixed-height band in the background colour with centred text, and its margin areas are cleared
 * to transparent. Colours and text come from the JSON constructor, LoadSetting or the
 * colour-picker commands. GetWatermarkBrush rebuilds the cached strip only when the margins,
 * target width, colours or text change, and returns a WPF brush pinned to the bottom-left.
 * DrawWatermark paints the cached strip near the bottom of the output, and RefreshTargetSize
 * enlarges the target height to make room for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

using garriTra.Helpers.ColorHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Helpers;
using garriTra.Plugins.JoinImages.Properties;

using MvvmCross.Commands;

using Newtonsoft.Json;

using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Size = System.Drawing.Size;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class TextWatermarkSettings : BaseWatermarkSettings
    {
        /// <summary>
        /// Band height in pixels, shared by the strip layout, the drawing position and the growth
        /// of the target height.
        /// </summary>
        public const Int32 DefaultWatermarkHeight = 30;

        private SolidColorBrush _backgroundColor;
        private IMvxCommand _changeBackgroundColorCommand;

        private IMvxCommand _changeFontColorCommand;
        private SolidColorBrush _fontColor;

        private String _watermarkText;

        public TextWatermarkSettings() : this(null, null, null) { }

        [JsonConstructor]
        public TextWatermarkSettings(SolidColorBrush fontColor, SolidColorBrush backgroundColor, String watermarkText) :
            base(WatermarkSettingKind.Text, false)
        {
            // Null values fall back to dark grey text on white with the text from the resources.
            this.FontColor = fontColor ?? Brushes.DarkGray;
            this.BackgroundColor = backgroundColor ?? Brushes.White;
            this._watermarkText = watermarkText ?? Resources.JoinImages_DefaultWatermark;
        }

        #region UI bindings

        [DataMember]
        public SolidColorBrush FontColor
        {
            get { return this._fontColor; }
            set { this.SetProperty(ref this._fontColor, value); }
        }

        [DataMember]
        public SolidColorBrush BackgroundColor
        {
            get { return this._backgroundColor; }
            set { this.SetProperty(ref this._backgroundColor, value); }
        }

        [DataMember]
        public String WatermarkText
        {
            get { return this._watermarkText; }
            set { this.SetProperty(ref this._watermarkText, value); }
        }

        public IMvxCommand ChangeFontColorCommand =>
            _changeFontColorCommand ?? (_changeFontColorCommand = new MvxCommand(ShowFontColorPicker));

        public IMvxCommand ChangeBackgroundColorCommand =>
            _changeBackgroundColorCommand ?? (_changeBackgroundColorCommand = new MvxCommand(ShowBackgroundColorPicker));

        #endregion

        private void ShowFontColorPicker()
        {
            // When the picker is cancelled, the same brush comes back, so SetProperty raises no
            // change.
            this.FontColor = ColorPickerHelper.ShowDialog(this.FontColor);
        }

        private void ShowBackgroundColorPicker()
        {
            this.BackgroundColor = ColorPickerHelper.ShowDialog(this.BackgroundColor);
        }

        public override void DrawWatermark(System.Drawing.Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
            Double outerMargin = joinImagesSettings.UiSettings.InnerMarginValue;
            Double innerMargin = joinImagesSettings.UiSettings.OuterMarginValue;

            // Only the sum of the two margin values is used, truncated to whole pixels.
            var margin = (Int32)(outerMargin + innerMargin);
            var x = 0;
            // Positions the strip so that it ends one pixel above the bottom edge. For example, a
            // target height of 800 with margin 10 gives y = 800 - 30 - 10 - 1 = 759, so the 40 px
            // strip spans 759 to 798 and its visible band spans 759 to 788.
            var y = joinImagesSettings.TargetHeight - DefaultWatermarkHeight - margin - 1;

            // Nothing is drawn until GetWatermarkBrush has built the strip.
            if (this.CachedWatermark != null)
            {
                graphics.DrawImage(this.CachedWatermark, x, y);
            }
        }

        public override Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            if (this.RefreshCachedWatermark(joinImagesSettings))
            {
                Double outerMargin = joinImagesSettings.UiSettings.InnerMarginValue;
                Double innerMargin = joinImagesSettings.UiSettings.OuterMarginValue;

                var margin = (Int32)(outerMargin + innerMargin);

                // The strip is as wide as the target and as tall as the band plus both margin
                // values.
                var width = (Double)joinImagesSettings.TargetWidth;
                var height = (Double)DefaultWatermarkHeight + innerMargin + outerMargin;

                var format = new StringFormat
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center,
                };
                // Fixed 15-point regular font; the StringFormat centres the text on the point
                // passed to DrawString.
                var font = new Font("Microsoft YaHei", 15, System.Drawing.FontStyle.Regular);
                var brush = new SolidBrush(this.FontColor.Color.ToDrawingColor());
                var bitmap = new Bitmap((Int32)width, (Int32)height);

                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(this.BackgroundColor.Color.ToDrawingColor());
                    // The text centre is shifted right by margin, to width / 2 + margin, and sits
                    // vertically at 15, the middle of the 30 px band.
                    graphics.DrawString(this.WatermarkText, font, brush, (float)(width / 2d) + margin, DefaultWatermarkHeight / 2, format);

                    // SourceCopy makes the transparent fills replace pixels; with blending,
                    // painting transparent would leave the pixels unchanged.
                    graphics.CompositingMode = CompositingMode.SourceCopy;
                    var solidBrush = new SolidBrush(System.Drawing.Color.Transparent);
                    // left
                    graphics.FillRectangle(solidBrush, new System.Drawing.Rectangle(0, 0, margin, DefaultWatermarkHeight));
                    // right
                    graphics.FillRectangle(solidBrush, new System.Drawing.Rectangle(bitmap.Width - margin, 0, margin, DefaultWatermarkHeight));
                    // bottom
                    graphics.FillRectangle(solidBrush, new System.Drawing.Rectangle(0, DefaultWatermarkHeight, bitmap.Width, bitmap.Height - DefaultWatermarkHeight));
                    graphics.CompositingMode = CompositingMode.SourceOver;

                    this.CachedWatermark = bitmap;
                }
            }

            // Stretch None with bottom-left alignment shows the strip at its pixel size in the
            // bottom-left corner of the preview, matching where DrawWatermark places it.
            return new ImageBrush(this.CachedWatermark.ToBitmapSource())
            {
                Stretch = Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Bottom,
            };
        }

        public override void LoadSetting()
        {
            // Copies the stored colours and text onto this instance so that existing bindings stay
            // attached.
            var settings = SettingsHelper.LoadJsonSetting<TextWatermarkSettings>(Settings.Default, this.SettingKey);

            this.FontColor = settings.FontColor;
            this.BackgroundColor = settings.BackgroundColor;
            this.WatermarkText = settings.WatermarkText;
        }

        public override Size RefreshTargetSize(Size constraint, UiSettings uiSettings)
        {
            // Adds the band height plus twice InnerMarginValue, minus one. For example, a height
            // of 600 with InnerMarginValue 5 becomes 600 + 30 + 10 - 1 = 639. Size is a struct, so
            // the caller sees the change only through the return value.
            constraint.Height += DefaultWatermarkHeight + (uiSettings.InnerMarginValue * 2) - 1;
            return constraint;
        }

        /// <summary>
        /// The target height is left out because the strip depends only on the width, the margins,
        /// the colours and the text.
        /// </summary>
        protected override List<Object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings) =>
            new List<Object>
            {
                joinImagesSettings.UiSettings.InnerMarginValue,
                joinImagesSettings.UiSettings.OuterMarginValue,
                joinImagesSettings.TargetWidth,
                this.FontColor,
                this.BackgroundColor,
                this.WatermarkText
            };
    }
}
