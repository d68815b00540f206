// Stand-in for Telerik's theming and localization (Telerik.Windows.Controls): Theme, StyleManager's
// attached Theme, the Fluent theme's palette (its colours, settable), and LocalizationManager, which
// holds the resource manager that the controls' texts come from.
using System.Resources;
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class Theme
    {
    }

    public class FluentPalette
    {
        public static FluentPalette Palette { get; } = new FluentPalette();

        public Color MainColor { get; set; } = Colors.White;
    }

    public static class StyleManager
    {
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(StyleManager), new PropertyMetadata(null));

        public static Theme GetTheme(DependencyObject element) => (Theme)element.GetValue(ThemeProperty);

        public static void SetTheme(DependencyObject element, Theme value) => element.SetValue(ThemeProperty, value);
    }

    public class LocalizationManager
    {
        private static LocalizationManager _manager = new LocalizationManager();

        public static LocalizationManager Manager
        {
            get => _manager;
            set => _manager = value ?? new LocalizationManager();
        }

        public static bool UseDynamicLocalization { get; set; }

        public ResourceManager ResourceManager { get; set; }
    }
}
