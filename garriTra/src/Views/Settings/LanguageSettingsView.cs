/*
 * Code-behind for a settings view derived from MetroMvxView; construction only builds its
 * markup-defined layout.
 */
namespace garriTra.Views.Settings
{
    using garriTra.Themes.Extensions.Mvx.Views;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;

    public partial class LanguageSettingsView : MetroMvxView
    {
    public LanguageSettingsView() {
        // Creates the controls declared in this partial class's markup.
        InitializeComponent();
    }
    }
}
