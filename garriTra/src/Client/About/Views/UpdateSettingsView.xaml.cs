/*
 * Code-behind for the update-settings window, which only loads the XAML layout bound to
 * UpdateSettingsViewModel.
 */
using garriTra.Client.About.ViewModels;
using garriTra.Themes.Extensions.Mvx.Views;
using MahApps.Metro.Controls;

namespace garriTra.Client.About.Views
{
    public partial class UpdateSettingsView : MetroMvxView<UpdateSettingsViewModel>
    {
        public UpdateSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
