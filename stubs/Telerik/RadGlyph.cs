// Stand-in for Telerik's RadGlyph (Telerik.Windows.Controls): draws the Glyph text in the font registered
// under the Font name; the registered fonts live in a table of typefaces by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadGlyph : Control
    {
        private const string DefaultFontName = "TelerikWebUI";

        private static readonly Dictionary<string, Typeface> registeredTypefaces = new Dictionary<string, Typeface>
        {
            { DefaultFontName, new Typeface("Segoe UI Symbol") }
        };

        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(nameof(Glyph), typeof(string), typeof(RadGlyph),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty FontProperty =
            DependencyProperty.Register(nameof(Font), typeof(string), typeof(RadGlyph),
                new FrameworkPropertyMetadata(DefaultFontName, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        public string Font
        {
            get => (string)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        public static IEnumerable<string> GetRegisteredFonts() => new List<string>(registeredTypefaces.Keys);

        public static void RegisterFont(FontFamily fontFamily, string fontName)
        {
            if (fontFamily == null)
                throw new ArgumentNullException(nameof(fontFamily));
            registeredTypefaces[fontName] = new Typeface(fontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var text = CreateText();
            return text == null ? new Size() : new Size(text.WidthIncludingTrailingWhitespace, text.Height);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var text = CreateText();
            if (text != null)
                drawingContext.DrawText(text, new Point());
        }

        private FormattedText CreateText()
        {
            if (string.IsNullOrEmpty(Glyph))
                return null;
            if (Font == null || !registeredTypefaces.TryGetValue(Font, out var typeface))
                typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            return new FormattedText(Glyph, CultureInfo.CurrentUICulture, FlowDirection, typeface, FontSize,
                Foreground ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }
}
