/*
 * Settings page for the network proxy. It loads the current choice from the proxy manager when
 * shown. On finishing it checks the choice, runs the browser manager's CEP download, then saves
 * through the manager, which raises its change event.
 */
using System;
using System.Threading.Tasks;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.ViewModels;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Models.Client;
using MvvmCross.ViewModels;

namespace garriTra.Client.Core.Proxy.ViewModels
{
    [MetroSettings(210, "Settings_Network")]
    public class ProxySettingsViewModel : MetroSettingsModel
    {
        private readonly IBrowserManager? _browserManager;
        private readonly IProxyManager? _proxyManager;
        private IProxySetting? _proxySetting;
        private readonly Type _proxyKindType =
            typeof(garriTra.Models.Client.ProxyKind);

        public ProxySettingsViewModel(IProxyManager proxyManager,
            IBrowserManager browserManager) : base(true, false)
        {
            _proxyManager = proxyManager;
            _browserManager = browserManager;
        }

        public IProxySetting? ProxySetting
        {
            get => _proxySetting;
            set => SetProperty(ref _proxySetting, value);
        }

        /// <summary>
        /// Exposes the ProxyKind enum type itself, not a value, to the view.
        /// </summary>
        public Type ProxyKindType => _proxyKindType;

        public override async Task InitializeViewModel()
        {
            // Edits made through the view change this object; they are persisted only in
            // FinalizeViewModel.
            ProxySetting = _proxyManager?.GetProxySetting();
            await Task.CompletedTask;
        }

        public override async Task FinalizeViewModel()
        {
            // check proxy
            if (_proxySetting is null || !_proxySetting.IsValid)
            {
                // A null or invalid setting shows a dialog and then throws, so nothing is
                // downloaded or saved.
                await this.ShowMessageAsync("检测代理是否有效", "请稍后...", MessageDialogStyle.Affirmative,
                    default);

                throw new Exception();
            }

            // Runs before saving; if the download throws, SetProxySetting is not reached.
            await _browserManager?.DownloadCepFromManifestXml()!;

            _proxyManager?.SetProxySetting(_proxySetting!);
        }
    }
}
