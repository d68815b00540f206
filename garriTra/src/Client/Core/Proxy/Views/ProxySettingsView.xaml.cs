/*
 * Code-behind for the proxy settings page; it only loads its XAML, and the generic base ties it to
 * ProxySettingsViewModel.
 */
using garriTra.Client.Core.Proxy.ViewModels;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Platforms.Wpf.Views;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Models.Client;

namespace garriTra.Client.Core.Proxy.Views
{
    public partial class ProxySettingsView : MetroMvxView<ProxySettingsViewModel>
    {
        public ProxySettingsView()
        {
            InitializeComponent();
        }
    }
}
