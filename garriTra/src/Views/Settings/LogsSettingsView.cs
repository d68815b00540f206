/*
 * Code-behind for the logs settings view, a MetroMvxView whose constructor only loads the layout
 * declared in markup.
 */
namespace garriTra.Views.Settings
{
    using garriTra.Themes.Extensions.Mvx.Views;
    using MvvmCross.Platforms.Wpf.Views;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;

    public partial class LogsSettingsView : MetroMvxView
    {
    public LogsSettingsView() {
        // Builds the controls that the markup for this partial class declares.
        InitializeComponent();
    }
    }
}
