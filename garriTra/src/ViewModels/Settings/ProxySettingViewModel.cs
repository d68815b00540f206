/*
 * Flyout view model for editing proxy settings: InitializeViewModel loads the current ProxySetting
 * from the client, and SaveCommand validates and stores it. Both load and save cast the injected
 * IClient to the concrete web Client, so any other IClient implementation makes them throw
 * InvalidCastException. An invalid setting shows an error dialog and leaves the flyout open; a
 * valid one is saved before ParentViewModel is closed through the navigation service.
 */
using garriTra.Client;
using garriTra.Client.Models;
using garriTra.Models.Proxy;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Views.Settings;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using garriTra.Client.Web;
using garriTra.Theme.Extensions.Properties;

namespace garriTra.ViewModels.Settings
{
    /// <summary>
    /// garriTra.ViewModels.Settings.ProxySettingViewModel
    /// </summary>
    public class ProxySettingViewModel : SettingViewModel
    {
        #region

        // client
        private readonly IClient client;
        private readonly IMvxNavigationService navigationService;

        // private fields
        private ProxySetting proxySetting;

        // command
        private IMvxCommand saveCommand;

        // readonly field
        private readonly Type proxyKindType = typeof(ProxyKind);

        #endregion

        #region Properties

        public ProxySetting ProxySetting
        {
            get => proxySetting;
            set => SetProperty(ref proxySetting, value);
        }

        public Type ProxyKindType => proxyKindType;
        #endregion

        #region Commands
        /// <summary>
        /// Built lazily on first read and cached, so every read returns the same command instance.
        /// </summary>
        public IMvxCommand SaveCommand => saveCommand ?? (saveCommand = new MvxAsyncCommand(SaveActionAsync));
        #endregion


        #region Constructor
        public ProxySettingViewModel(IClient client, IMvxNavigationService navigationService)
        {
            this.client = client;
            this.navigationService = navigationService;

            Header = Properties.Resources.Settings_Proxy;
        }
        #endregion

        #region Override Method

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // SaveCommand validates whatever object this assigns, so InitializeViewModel has to
            // finish before saving.
            this.ProxySetting = (ProxySetting)((garriTra.Client.Web.Client)this.client).GetProxySetting();
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <returns></returns>
        private async Task SaveActionAsync()
        {
            // 校验
            if (!ProxyHelper.Validate(this.proxySetting))
            {
                await this.ShowMessageAsyncEx(Resources.Error, Properties.Resources.ProxySetting_InvalidMessage);
                return;
            }

            ((garriTra.Client.Web.Client)this.client).SaveProxySetting(this.ProxySetting);

            // Closes the parent rather than this view model, so ParentViewModel must be assigned
            // before saving.
            await this.navigationService.Close(this.ParentViewModel);
        }

        #endregion
    }
}
