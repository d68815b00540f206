/*
 * Exposes a color as four CMYK channel dependency properties that stay synchronized with the
 * inherited SelectedColor. A change to SelectedColor passes through the base class into
 * InternalUpdateValues, which converts the color by way of RGB and writes all four channels. A
 * change to any channel passes back through InternalUpdateSelectedColor, which rebuilds the color
 * from all four.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ColorSpaces;
using ColorSpaces.Converters;
using MvvmCross.ViewModels;
using MoreLinq;
using System.Windows.Media;

namespace garriTra.Themes.Core.Controls.ColorView
{
    public class CmykView : ColorView
    {
        /// <summary>
        /// The property fields are declared without initializers, so they are registered here. All
        /// four share the base PropertyChangedCallback, so editing any one channel recomputes
        /// SelectedColor.
        /// </summary>
        static CmykView()
        {
            CyanProperty =
                DependencyProperty.Register(nameof(Cyan), typeof(double), typeof(CmykView),
                    new PropertyMetadata(0.0, PropertyChangedCallback));

            MagentaProperty =
                DependencyProperty.Register(nameof(Magenta), typeof(double), typeof(CmykView),
                    new PropertyMetadata(0.0, PropertyChangedCallback));

            YellowProperty =
                DependencyProperty.Register(nameof(Yellow), typeof(double), typeof(CmykView),
                    new PropertyMetadata(0.0, PropertyChangedCallback));

            BlackProperty =
                DependencyProperty.Register(nameof(Black), typeof(double), typeof(CmykView),
                    new PropertyMetadata(0.0, PropertyChangedCallback));

            // Makes WPF look up the default style keyed by the CmykView type rather than the
            // inherited one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CmykView),
                new FrameworkPropertyMetadata(typeof(CmykView)));
        }

        /// <summary>
        /// Fixes the value reported by the base Mode property to ColorMode.Cmyk.
        /// </summary>
        public CmykView() : base(ColorMode.Cmyk)
        {
        }

        public static readonly DependencyProperty CyanProperty;

        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        public double Cyan
        {
            get => (double)GetValue(CyanProperty);
            set => SetValue(CyanProperty, value);
        }

        public static readonly DependencyProperty MagentaProperty;

        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        public double Magenta
        {
            get => (double)GetValue(MagentaProperty);
            set => SetValue(MagentaProperty, value);
        }

        public static readonly DependencyProperty YellowProperty;

        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        public double Yellow
        {
            get => (double)GetValue(YellowProperty);
            set => SetValue(YellowProperty, value);
        }

        public static readonly DependencyProperty BlackProperty;

        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        public double Black
        {
            get => (double)GetValue(BlackProperty);
            set => SetValue(BlackProperty, value);
        }

        protected override void InternalUpdateValues(Color color)
        {
            var cmyk = color.ToRgb().ToCmyk();
            // Each converter channel is scaled by 100, so 0.25 becomes 25. Each SetCurrentValue
            // fires PropertyChangedCallback, but the base guard is already set. This keeps the
            // color from being rebuilt out of a half-updated set of channels.
            SetCurrentValue(CyanProperty, cmyk.C * 100.0);
            SetCurrentValue(MagentaProperty, cmyk.M * 100.0);
            SetCurrentValue(YellowProperty, cmyk.Y * 100.0);
            SetCurrentValue(BlackProperty, cmyk.K * 100.0);
        }

        protected override void InternalUpdateSelectedColor()
        {
            // Reverses the scaling before converting back through RGB, so a Cyan of 50 becomes
            // 0.5.
            var nativeColor = new Cmyk(Cyan / 100.0, Magenta / 100.0, Yellow / 100.0, Black / 100.0).ToRgb().ToColor();
            // SetCurrentValue leaves any binding on SelectedColor in place. The change callback it
            // raises into InternalUpdateValues is skipped by the base guard.
            SetCurrentValue(ColorView.SelectedColorProperty, nativeColor);
        }
    }
}
