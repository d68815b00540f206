/*
 * Code-behind for the theme settings view, a MetroMvxView that only loads its markup-defined
 * layout.
 */
namespace garriTra.Views.Settings
{
    using garriTra.Themes.Extensions.Mvx.Views;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;

    public partial class ThemeSettingsView : MetroMvxView
    {
    public ThemeSettingsView() {
        // Instantiates the controls declared in this view's markup.
        InitializeComponent();
    }
    }
}
