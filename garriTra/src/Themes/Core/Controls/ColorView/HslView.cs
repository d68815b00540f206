/*
 * Shows a color as hue, saturation and lightness dependency properties and converts between those
 * and a WPF Color. InternalUpdateValues splits an incoming Color into the three properties,
 * scaling saturation and lightness to percentages. InternalUpdateSelectedColor goes the other way:
 * it divides those percentages back before building the Color it writes to SelectedColorProperty.
 * All three properties register the same PropertyChangedCallback, and the constructor passes
 * ColorMode.Hsl to the ColorView base.
 */
using System.Windows;
using System.Windows.Media;
using ColorSpaces;
using ColorSpaces.Converters;

namespace garriTra.Themes.Core.Controls.ColorView
{
    public class HslView : ColorView
    {
        static HslView()
        {
            // All three defaults are zero, so an untouched view holds HSL (0, 0, 0), which is
            // black.
            const double defaultHue = 0.0;
            const double defaultSaturation = 0.0;
            const double defaultLightness = 0.0;

            HueProperty = DependencyProperty.Register("Hue", typeof(double), typeof(HslView),
                new PropertyMetadata(defaultHue, PropertyChangedCallback));
            SaturationProperty = DependencyProperty.Register("Saturation", typeof(double), typeof(HslView),
                new PropertyMetadata(defaultSaturation, PropertyChangedCallback));
            LightnessProperty = DependencyProperty.Register("Lightness", typeof(double), typeof(HslView),
                new PropertyMetadata(defaultLightness, PropertyChangedCallback));

            // Makes WPF look up the default style by the HslView type key instead of the base
            // class key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HslView),
                new FrameworkPropertyMetadata(typeof(HslView)));
        }

        public HslView() : base(ColorMode.Hsl)
        {
        }

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Hue" /> property.
        /// </summary>
        public static readonly DependencyProperty HueProperty;

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Saturation" /> property.
        /// </summary>
        public static readonly DependencyProperty SaturationProperty;

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Lightness" /> property.
        /// </summary>
        public static readonly DependencyProperty LightnessProperty;

        /// <summary>
        ///   Gets or sets a Hue
        /// </summary>
        public double Hue
        {
            get => (double) GetValue(HueProperty);
            set => SetValue(HueProperty, value);
        }

        /// <summary>
        ///   Gets or sets a Saturation
        /// </summary>
        public double Saturation
        {
            get => (double) GetValue(SaturationProperty);
            set => SetValue(SaturationProperty, value);
        }

        /// <summary>
        ///   Gets or sets a Lightness
        /// </summary>
        public double Lightness
        {
            get => (double) GetValue(LightnessProperty);
            set => SetValue(LightnessProperty, value);
        }

        protected override void InternalUpdateValues(Color color)
        {
            // The Color is converted to the library's RGB form first, and HSL is taken from that.
            var hsl = color.ToRgb().ToHsl();
            SetValue(HueProperty, hsl.H);
            // Saturation and lightness are multiplied by 100 and hue is stored unscaled, so an S
            // of 0.25 becomes a Saturation of 25.
            SetValue(SaturationProperty, hsl.S * 100);
            SetValue(LightnessProperty, hsl.L * 100);
        }

        protected override void InternalUpdateSelectedColor()
        {
            // Reverses the scaling in InternalUpdateValues, so a Saturation of 25 goes back to
            // 0.25 before the Color is built.
            var hsl = new Hsl(Hue, Saturation / 100, Lightness / 100);
            SetValue(SelectedColorProperty, hsl.ToRgb().ToColor());
        }
    }
}
