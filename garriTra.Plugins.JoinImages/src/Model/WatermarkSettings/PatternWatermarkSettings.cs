/*
 * Describes a text watermark and renders it. Font, size, colors, outline width and text are edited
 * through bindable properties and two color-picker commands. GetWatermarkBitmap then draws the
 * text as an outlined path on a transparent bitmap. LoadSetting reads stored values back from a
 * JSON setting, and GetCachedWatermarkKey collects the values that decide whether a drawn bitmap
 * can be reused. Opacity, rotation, margin and size are handed to the base class and only read
 * back here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.Serialization;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ColorHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Helpers;
using garriTra.Plugins.JoinImages.Properties;
using MvvmCross.Commands;
using Newtonsoft.Json;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class PatternWatermarkSettings : ImageWatermarkSettings
    {
        private System.Windows.Media.SolidColorBrush _borderColor;

        private int _borderWidth;

        private IMvxCommand _changeBorderColorCommand;
        private IMvxCommand _changeFontColorCommand;

        private System.Windows.Media.SolidColorBrush _fontColor;

        /// <summary>
        /// Font names offered for selection; not serialized, so it is rebuilt from FontFamilyHelper
        /// on each construction.
        /// </summary>
        private List<string> _fonts;

        private int _fontSize;

        private string _selectFont;

        private string _watermarkText;

        /// <summary>
        /// Defaults are DarkGray text, a White outline, the resource default text, font size 14,
        /// outline width 1, size 1000 and opacity 50. Rotation and margin are 0.
        /// </summary>
        public PatternWatermarkSettings() : this(null, null, null, 0f, null, 14, 50d, 0d, 1, 1000)
        {
        }

        [JsonConstructor]
        public PatternWatermarkSettings(System.Windows.Media.SolidColorBrush fontColor,
            System.Windows.Media.SolidColorBrush borderColor, string watermarkText, float rotation,
            string selectFont, int fontSize, double opacity, double margin, int borderWidth, int size) :
            base(null, null, opacity, rotation, margin, size)
        {
            Kind = WatermarkSettingKind.Pattern;
            // Fonts must be filled before the SelectFont check below, which calls Contains on it.
            InitFonts();

            // Colors go through the property setters, so they raise PropertyChanged; the other
            // values are written straight into their fields.
            FontColor = fontColor ?? System.Windows.Media.Brushes.DarkGray;
            BorderColor = borderColor ?? System.Windows.Media.Brushes.White;
            _watermarkText = watermarkText ?? Resources.JoinImages_DefaultWatermark;

            // A stored font that is missing from the list, or null, is replaced by the first
            // listed name, or by null if the list is empty.
            _selectFont = Fonts.Contains(selectFont)
                ? selectFont
                : Fonts.FirstOrDefault();
            _fontSize = fontSize;
            _borderWidth = borderWidth;
        }

        [DataMember]
        public string WatermarkText
        {
            get => _watermarkText;
            set => SetProperty(ref _watermarkText, value);
        }

        [DataMember]
        public System.Windows.Media.SolidColorBrush FontColor
        {
            get => _fontColor;
            set => SetProperty(ref _fontColor, value);
        }

        [DataMember]
        public System.Windows.Media.SolidColorBrush BorderColor
        {
            get => _borderColor;
            set => SetProperty(ref _borderColor, value);
        }

        public List<string> Fonts
        {
            get => _fonts;
            set => SetProperty(ref _fonts, value);
        }

        [DataMember]
        public string SelectFont
        {
            get => _selectFont;
            set => SetProperty(ref _selectFont, value);
        }

        [DataMember]
        public int FontSize
        {
            get => _fontSize;
            set => SetProperty(ref _fontSize, value);
        }

        [DataMember]
        public int BorderWidth
        {
            get => _borderWidth;
            set => SetProperty(ref _borderWidth, value);
        }

        /// <summary>
        /// Editor limits: font size 8 to 1000 and outline width 0 to 96, both in steps of 1; the
        /// constructor does not clamp the values it receives.
        /// </summary>
        public string FontSizeStringFormat => "{0:0}";

        public double FontSizeInterval => 1;

        public double MaximumFontSize => 1000;

        public double MinimumFontSize => 8;

        public string BorderWidthStringFormat => "{0:0}";

        public double BorderWidthInterval => 1;

        public double MaximumBorderWidth => 96;

        public double MinimumBorderWidth => 0;

        /// <summary>
        /// Each command is created on first access and then reused; the dialog result replaces the
        /// current brush.
        /// </summary>
        [IgnoreDataMember]
        public IMvxCommand ChangeFontColorCommand =>
            _changeFontColorCommand ?? (_changeFontColorCommand = _changeFontColorCommand = new MvxCommand(() =>
            {
                FontColor = ColorPickerHelper.ShowDialog(FontColor);
            }));

        [IgnoreDataMember]
        public IMvxCommand ChangeBorderColorCommand =>
            _changeBorderColorCommand ?? (_changeBorderColorCommand = new MvxCommand(() =>
            {
                BorderColor = ColorPickerHelper.ShowDialog(BorderColor);
            }));

        private void InitFonts()
        {
            Fonts = FontFamilyHelper.GetFontNames().ToList();
        }

        public override System.Drawing.Bitmap GetWatermarkBitmap(JoinImagesSettings joinImagesSettings)
        {
            // The padding around the text comes from the layout's InnerMarginValue, not from this
            // object's Margin.
            double margin = joinImagesSettings.UiSettings.InnerMarginValue;

            var img = new System.Drawing.Bitmap(1, 1);
            // A 1×1 bitmap only provides a Graphics for measuring the text before the real bitmap
            // size is known.
            using (var drawing = Graphics.FromImage(img))
            {
                var font = new Font(SelectFont, FontSize);
                var textSize = drawing.MeasureString(WatermarkText, font);

                var format = new StringFormat
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };


                var text = WatermarkText;
                var wdith = BorderWidth;
                // Example: text measured at 200×30 with an inner margin of 3 gives a 206×36
                // bitmap; the fractional parts are truncated by the int cast.
                var width = (int)(textSize.Width + margin * 2);
                var height = (int)(textSize.Height + margin * 2);
                var bitmap = new System.Drawing.Bitmap(width, height);
                var drawBrush = new SolidBrush(FontColor.Color.ToDrawingColor());

                using (var g = Graphics.FromImage(bitmap))
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;

                    g.Clear(Color.Transparent);

                    var dpi = g.DpiY;

                    // The layout rectangle spans the bitmap minus one pixel, e.g. 205×35 for
                    // 206×36, and the centered format places the text in its middle.
                    using (var path = CreateTextPath(text, dpi, new Rectangle(0, 0, Math.Abs(bitmap.Width - 1), Math.Abs(bitmap.Height - 1)), font, format))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        // border
                        if (wdith > 0)
                        {
                            // Drawn before the fill below; a GDI+ pen is centered on the path, so
                            // the fill hides the inner half of the stroke, and a width of 0 or
                            // less skips the outline.
                            g.DrawPath(new Pen(BorderColor.Color.ToDrawingColor(), wdith), path);
                        }

                        // text
                        g.FillPath(drawBrush, path);
                        // The bitmap is not disposed here and goes to the caller; returning inside
                        // the using blocks still disposes the path and both Graphics objects.
                        return bitmap;
                    }
                }
            }
        }

        public override void LoadSetting()
        {
            // Properties are copied one by one from the loaded object so each setter raises
            // PropertyChanged on this existing instance.
            var setting =
                Settings.Default.LoadJsonSetting<PatternWatermarkSettings>(SettingKey, true);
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

        /// <summary>
        /// Key that decides when a cached bitmap can be reused. InnerMarginValue changes the bitmap
        /// size, so it is part of this key.
        /// </summary>
        protected override List<object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings)
        {
            // Fonts is absent because only the chosen SelectFont affects the drawing.
            return new List<object>
            {
                _watermarkText,
                _fontColor,
                _borderColor,
                _selectFont,
                _fontSize,
                _borderWidth,
                Opacity,
                Rotation,
                Margin,
                joinImagesSettings.UiSettings.InnerMarginValue
            };
        }

        internal static GraphicsPath CreateTextPath(string text, float dpi, RectangleF rect, Font font, StringFormat format)
        {
            var path = new GraphicsPath();
            // AddString takes the em size in world units, here pixels, so points are scaled by
            // dpi/72: a 14-point font at 96 dpi gives about 18.67 pixels.
            var emSize = (dpi * font.SizeInPoints / 72);
            path.AddString(text, font.FontFamily, (int)font.Style, emSize, rect, format);

            return path;
        }
    }
}
