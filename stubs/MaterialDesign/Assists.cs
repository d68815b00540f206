// Stand-in for MaterialDesignThemes.Wpf's ButtonAssist and ButtonProgressAssist: attached properties
// that styles read (a button's corner radius, the progress indicator's background).
using System.Windows;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    public static class ButtonAssist
    {
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(ButtonAssist),
                new PropertyMetadata(new CornerRadius(2)));

        public static CornerRadius GetCornerRadius(DependencyObject element) => (CornerRadius)element.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(DependencyObject element, CornerRadius value) => element.SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// Only IndicatorBackground is declared here. The library's ButtonProgressAssist also has
    /// attached properties such as Value, Maximum and IsIndeterminate that drive the indicator.
    /// </summary>
    public static class ButtonProgressAssist
    {
        public static readonly DependencyProperty IndicatorBackgroundProperty =
            DependencyProperty.RegisterAttached("IndicatorBackground", typeof(Brush), typeof(ButtonProgressAssist),
                new PropertyMetadata(null));

        public static Brush GetIndicatorBackground(DependencyObject element) => (Brush)element.GetValue(IndicatorBackgroundProperty);

        public static void SetIndicatorBackground(DependencyObject element, Brush value) => element.SetValue(IndicatorBackgroundProperty, value);
    }
}
