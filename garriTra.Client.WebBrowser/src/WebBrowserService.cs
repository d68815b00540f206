/*
 * WCF service that lets one client session set a proxy and then show, hide and navigate one
 * browser window. SetProxy only stores the setting, which is applied on every ShowWindow, so a
 * proxy change takes effect on the next show. ShowWindow creates and navigates to the view model
 * on first use. HideWindow resets and closes it, so the next show builds a fresh window.
 * Navigation calls do nothing while no window exists.
 */
using garriTra.Models.Helpers;
using garriTra.Client.Shared;
using CefSharp;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace garriTra.Client.WebBrowser
{
    using ViewModels;

    /// <summary>
    /// Each client session gets its own instance, so the proxy and window fields are per-connection
    /// state.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class WebBrowserService : IWebBrowserService
    {
        private ProxySetting _proxySetting;
        private WebBrowserViewModel _webBrowserViewModel;

        public Task Ping() => Task.CompletedTask;

        public Task SetProxy(string proxy)
        {
            _proxySetting = JsonHelper.DeserializeObject<ProxySetting>(proxy);
            return Task.CompletedTask;
        }

        public async Task ShowWindow(IntPtr parent, string url)
        {
            // The callback is passed to the view model only when it is created; repeated shows in
            // one session reuse the first one.
            var callback = OperationContext.Current.GetCallbackChannel<IClientService>();
            if (_webBrowserViewModel == null)
            {
                _webBrowserViewModel = new WebBrowserViewModel(callback);
                await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate(_webBrowserViewModel);
            }
            // Runs even when reusing an open window; if SetProxy was never called, null is passed.
            _webBrowserViewModel?.ApplyProxy(_proxySetting);
            await _webBrowserViewModel.LoadUrlAsync(parent, url);
        }

        public async Task HideWindow()
        {
            if (_webBrowserViewModel != null)
            {
                // The page is reset before the window closes.
                await _webBrowserViewModel.ResetPageAsync();

                await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Close(_webBrowserViewModel);
                // Cleared so that the next ShowWindow creates and navigates a new view model.
                _webBrowserViewModel = null;
            }
        }

        public Task GoBack()
        {
            _webBrowserViewModel?.WebBrowser?.Back();
            return Task.CompletedTask;
        }

        public Task GoForward()
        {
            _webBrowserViewModel?.WebBrowser?.Forward();
            return Task.CompletedTask;
        }

        public Task Reload(bool force)
        {
            _webBrowserViewModel?.WebBrowser?.Reload();
            return Task.CompletedTask;
        }

        public Task ShowDevTools()
        {
            _webBrowserViewModel?.WebBrowser?.ShowDevTools();
            return Task.CompletedTask;
        }
    }
}
