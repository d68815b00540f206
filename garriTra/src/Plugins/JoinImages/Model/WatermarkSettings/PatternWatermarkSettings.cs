/*
 * Renders a text string as a filled, optionally outlined glyph path on a transparent bitmap. That
 * bitmap is the pattern watermark. The constructor fills in defaults for every setting that is
 * missing or null, and the bindable properties hold the user's choices. LoadSetting copies a
 * stored JSON copy back through those properties. GetWatermarkBitmap builds the image from the
 * current values, and GetCachedWatermarkKey lists every value that changes that image, so a cached
 * bitmap is reused only while they all match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.Serialization;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Helpers;
using MvvmCross.Commands;
using Newtonsoft.Json;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class PatternWatermarkSettings : ImageWatermarkSettings
    {
        private SolidColorBrush borderColor;
        private int borderWidth;
        private IMvxCommand changeBorderColorCommand;
        private IMvxCommand changeFontColorCommand;
        private SolidColorBrush fontColor;
        private List<string> fonts;
        private int fontSize;
        private string selectFont;
        private string watermarkText;

        /// <summary>
        /// Every parameter is nullable so that Json.NET can omit any of them. The first two base
        /// arguments are passed as null, and Size is set again here so that a missing size becomes
        /// 1000.
        /// </summary>
        [JsonConstructor]
        public PatternWatermarkSettings(SolidColorBrush fontColor = null, SolidColorBrush borderColor = null,
            string watermarkText = null, float? rotation = null, string selectFont = null, int? fontSize = null,
            double? opacity = null, double? margin = null, int? borderWidth = null, int? size = null)
            : base(null, null, opacity, rotation, margin, size, WatermarkSettingKind.Pattern)
        {
            this.fontColor = fontColor ?? System.Windows.Media.Brushes.Black;
            this.borderColor = borderColor ?? System.Windows.Media.Brushes.Black;
            this.watermarkText = watermarkText ?? Properties.Resources.JoinImages_DefaultWatermark;
            this.fontSize = fontSize ?? 14;
            this.borderWidth = borderWidth ?? 1;
            Size = size ?? 1000;
            fonts = FontFamilyHelper.GetFontNames().ToList();
            // The stored font is kept only if it is still installed. Otherwise the first installed
            // font is used, or null if the list is empty; a null stored name also falls to the
            // first font.
            this.selectFont = Fonts.Contains(selectFont) ? selectFont : Fonts.FirstOrDefault();
        }

        [DataMember]
        public string WatermarkText
        {
            get => watermarkText;
            set => SetProperty(ref watermarkText, value);
        }

        [DataMember]
        public SolidColorBrush FontColor
        {
            get => fontColor;
            set => SetProperty(ref fontColor, value);
        }

        [DataMember]
        public SolidColorBrush BorderColor
        {
            get => borderColor;
            set => SetProperty(ref borderColor, value);
        }

        /// <summary>
        /// This has no DataMember attribute, so it is not serialized. It is rebuilt from the
        /// installed fonts in every constructor call.
        /// </summary>
        public List<string> Fonts
        {
            get => fonts;
            set => SetProperty(ref fonts, value);
        }

        [DataMember]
        public string SelectFont
        {
            get => selectFont;
            set => SetProperty(ref selectFont, value);
        }

        [DataMember]
        public int FontSize
        {
            get => fontSize;
            set => SetProperty(ref fontSize, value);
        }

        [DataMember]
        public int BorderWidth
        {
            get => borderWidth;
            set => SetProperty(ref borderWidth, value);
        }

        /// <summary>
        /// Fixed bounds, steps and number formats for font size and border width. The setters do
        /// not clamp values to these bounds.
        /// </summary>
        public string FontSizeStringFormat => "0";
        public double FontSizeInterval => 1d;
        public double MaximumFontSize => 1000d;
        public double MinimumFontSize => 8d;
        public string BorderWidthStringFormat => "0";
        public double BorderWidthInterval => 1d;
        public double MaximumBorderWidth => 96d;
        public double MinimumBorderWidth => 0d;

        [IgnoreDataMember]
        public IMvxCommand ChangeFontColorCommand
        {
            get
            {
                // Created on first access and then reused. Running it replaces the font color with
                // whatever the color dialog returns for the current color.
                return changeFontColorCommand ?? (changeFontColorCommand = new MvxCommand(() =>
                    FontColor = Helpers.ColorPickerHelper.ShowDialog(FontColor)));
            }
        }

        [IgnoreDataMember]
        public IMvxCommand ChangeBorderColorCommand
        {
            get
            {
                return changeBorderColorCommand ?? (changeBorderColorCommand = new MvxCommand(() =>
                    BorderColor = Helpers.ColorPickerHelper.ShowDialog(BorderColor)));
            }
        }

        public override Bitmap GetWatermarkBitmap(JoinImagesSettings joinImagesSettings)
        {
            // The inner margin pads each side of the measured text. For example, text measuring
            // 100×20 with a margin of 10 gives a 120×40 bitmap.
            var margin = (double)joinImagesSettings.UiSettings.InnerMarginValue;
            // A throwaway 1×1 bitmap supplies a Graphics object, used only to measure the text
            // before the real bitmap size is known.
            using (var g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                var font = new Font(SelectFont, FontSize, FontStyle.Regular);
                var textSize = g.MeasureString(WatermarkText, font);
                var format = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                var text = WatermarkText;
                var borderWidth = BorderWidth;
                var width = (int)(textSize.Width + margin * 2);
                var height = (int)(textSize.Height + margin * 2);

                var bg = new Bitmap(width, height);
                var background = new SolidBrush(FontColor.Color.ToDrawingColor());

                using (var bd = Graphics.FromImage(bg))
                {
                    bd.TextRenderingHint = TextRenderingHint.AntiAlias;
                    bd.Clear(Color.Transparent);
                    // The vertical DPI is passed so that GetStringPath can convert the font's
                    // point size into the pixel em size that AddString expects.
                    var emSize = bd.DpiY;
                    using (var textPath = GetStringPath(text, emSize,
                        new Rectangle(0, 0, Math.Abs(bg.Width - 1), Math.Abs(bg.Height - 1)), font, format))
                    {
                        bd.SmoothingMode = SmoothingMode.AntiAlias;

                        // A width of 0 skips the outline entirely.
                        if (borderWidth > 0)
                        {
                            var pen = new Pen(BorderColor.Color.ToDrawingColor(), borderWidth);
                            bd.DrawPath(pen, textPath);
                        }

                        // The fill is drawn after the outline, so it covers the inner half of the
                        // stroke. Only the part of the border outside the glyphs stays visible.
                        bd.FillPath(background, textPath);

                        // The Graphics is disposed when the using block ends, but the bitmap
                        // itself is handed to the caller.
                        return bg;
                    }
                }
            }
        }

        public override void LoadSetting()
        {
            // If nothing is stored under SettingKey, a freshly constructed instance with all the
            // defaults is used. Values are assigned through the properties so that each change
            // raises a notification.
            var setting = Properties.Settings.Default.GetJsonSetting(SettingKey, true, new PatternWatermarkSettings());
            FontColor = setting.FontColor;
            BorderColor = setting.BorderColor;
            WatermarkText = setting.WatermarkText;
            Opacity = setting.Opacity;
            Rotation = setting.Rotation;
            Margin = setting.Margin;
            SelectFont = setting.SelectFont;
            FontSize = setting.FontSize;
            BorderWidth = setting.BorderWidth;
        }

        protected override List<object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings)
        {
            // The inner margin is included because it sets the bitmap size, even though it is not
            // one of this object's own settings.
            return new List<object> { watermarkText, fontColor, borderColor, selectFont, fontSize, borderWidth, Opacity, Rotation, Margin, (double)joinImagesSettings.UiSettings.InnerMarginValue };
        }

        private static GraphicsPath GetStringPath(string s, float emSize, RectangleF rect, Font font,
            StringFormat format)
        {
            var path = new GraphicsPath();

            // Converts points to pixels: at 96 DPI, a 14 pt font gives 96 × 14 / 72 ≈ 18.67
            // pixels.
            var fontSize = emSize * font.Size / 72;

            path.AddString(s, font.FontFamily, (int)font.Style, fontSize, rect, format);
            return path;
        }
    }
}
