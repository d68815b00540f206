/*
 * Code-behind for a view bound to EngineSettingsViewModel that only loads its XAML.
 */
using garriTra.Client.Core.Browser.ViewModels;
using garriTra.Themes.Extensions.Mvx.Views;

namespace garriTra.Client.Core.Browser.Views
{
    public partial class EngineSettingsView:MetroMvxView<EngineSettingsViewModel>
    {
        public EngineSettingsView()
        {
            InitializeComponent();
        }
    }
}
