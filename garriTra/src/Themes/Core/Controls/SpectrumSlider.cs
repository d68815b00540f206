/*
 * Turns a slider into a hue picker: its Value is read as a hue at full saturation and brightness,
 * and the resulting color is published through SelectedColor. When the template is applied, the
 * PART_Spectrum border, if present, gets a left-to-right rainbow background, and SelectedColor is
 * computed from the current Value. After that, every value change recomputes the color.
 * SelectedColor acts as an output, since setting it does not move the slider.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ColorSpaces;
using ColorSpaces.Converters;


namespace garriTra.Themes.Core.Controls
{
    [TemplatePart(Name = "PART_Spectrum", Type = typeof(Border))]
    public class SpectrumSlider : Slider
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(SpectrumSlider),
                new PropertyMetadata(default(Color)));


        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        /// <summary>
        /// Stays null when the template has no PART_Spectrum Border; only the spectrum background
        /// depends on it.
        /// </summary>
        private Border _spectrumBorder;


        static SpectrumSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpectrumSlider),
                new FrameworkPropertyMetadata(typeof(SpectrumSlider)));
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _spectrumBorder = GetTemplateChild("PART_Spectrum") as Border;

            if (_spectrumBorder != null)
            {
                var brush = CreateHSBrush();
                _spectrumBorder.Background = brush;
            }

            SetColor(Value);
        }


        private static LinearGradientBrush CreateHSBrush()
        {
            // Hues 0, 60, …, 300 with 0 appended give 7 colors, so both ends of the bar match. The
            // offset is then 1/6, placing stops at 0, 0.167, …, 1.
            var hues = Enumerable.Range(0, 6).Select(i => i * 60).ToList();
            hues.Add(0);

            var hsColors = hues.Select(hue => new Hsv(hue, 1, 1).ToRgb().ToColor()).ToList();

            var offset = 1d / (hsColors.Count - 1);
            var stops = new GradientStopCollection(hsColors.Select(
                (color, i) => new GradientStop(color, offset * i)));

            var brush = new LinearGradientBrush(stops, new Point(0, 0), new Point(1, 0));
            brush.ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation;

            return brush;
        }


        protected override void OnValueChanged(double oldValue, double newValue)
        {
            // The color is set before the base call raises ValueChanged, so ValueChanged handlers
            // already see the new SelectedColor.
            SetColor(newValue);
            base.OnValueChanged(oldValue, newValue);
        }


        private void SetColor(double value)
        {
            // Value is used directly as the hue, so 120 gives pure green; nothing here scales it
            // by the slider's Minimum or Maximum.
            var color = new Hsv(value, 1, 1).ToRgb().ToColor();
            SetValue(SelectedColorProperty, color);
        }
    }
}
