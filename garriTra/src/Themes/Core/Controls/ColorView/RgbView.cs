/*
 * Shows a color as red, green and blue dependency properties and converts between those and a WPF
 * Color. InternalUpdateValues copies the components of the library's RGB form of a Color into the
 * three properties. InternalUpdateSelectedColor rebuilds an Rgb from those properties and writes
 * its Color to SelectedColorProperty. All three properties share one PropertyChangedCallback, and
 * the constructor passes ColorMode.Rgb to the ColorView base.
 */
using System.Windows;
using System.Windows.Media;
using ColorSpaces;
using ColorSpaces.Converters;

namespace garriTra.Themes.Core.Controls.ColorView
{
    public class RgbView : ColorView
    {
        static RgbView()
        {
            // One zero default serves all three channels, so an untouched view holds RGB (0, 0,
            // 0), which is black.
            const double defaultRgbValue = 0.0;

            RedProperty = DependencyProperty.Register("Red", typeof(double), typeof(RgbView),
                new PropertyMetadata(defaultRgbValue, PropertyChangedCallback));
            GreenProperty = DependencyProperty.Register("Green", typeof(double), typeof(RgbView),
                new PropertyMetadata(defaultRgbValue, PropertyChangedCallback));
            BlueProperty = DependencyProperty.Register("Blue", typeof(double), typeof(RgbView),
                new PropertyMetadata(defaultRgbValue, PropertyChangedCallback));
            
            // Makes WPF look up the default style by the RgbView type key instead of the base
            // class key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RgbView),
                new FrameworkPropertyMetadata(typeof(RgbView)));
        }

        public RgbView() : base(ColorMode.Rgb)
        {
        }

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Red" /> property.
        /// </summary>
        public static readonly DependencyProperty RedProperty;

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Green" /> property.
        /// </summary>
        public static readonly DependencyProperty GreenProperty;

        /// <summary>
        ///   The <see cref="DependencyProperty">DependencyProperty</see> for <see cref="Blue" /> property.
        /// </summary>
        public static readonly DependencyProperty BlueProperty;

        /// <summary>
        ///   Gets or sets a Red
        /// </summary>
        public double Red
        {
            get => (double) GetValue(RedProperty);
            set => SetValue(RedProperty, value);
        }

        /// <summary>
        ///   Gets or sets a Green
        /// </summary>
        public double Green
        {
            get => (double) GetValue(GreenProperty);
            set => SetValue(GreenProperty, value);
        }

        /// <summary>
        ///   Gets or sets a Blue
        /// </summary>
        public double Blue
        {
            get => (double) GetValue(BlueProperty);
            set => SetValue(BlueProperty, value);
        }

        protected override void InternalUpdateValues(Color color)
        {
            // Components are copied without rescaling, unlike the percentages in HslView, so the
            // properties use whatever scale IRgb exposes.
            IRgb rgb = color.ToRgb();
            SetValue(RedProperty, rgb.R);
            SetValue(GreenProperty, rgb.G);
            SetValue(BlueProperty, rgb.B);
        }

        protected override void InternalUpdateSelectedColor()
        {
            // Expects Red, Green and Blue in the same unscaled form that InternalUpdateValues
            // writes, because no conversion happens before the Rgb is built.
            var rgb = new Rgb(Red, Green, Blue);
            SetValue(SelectedColorProperty, rgb.ToColor());
        }
    }
}
