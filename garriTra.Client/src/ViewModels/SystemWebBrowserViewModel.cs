/*
 * A browser view model that hands URLs to the shared web client resolved from IoC and brackets
 * that with message listening. Show starts listening before it opens the URL. The hosting window's
 * Closing event, hooked in InitializeViewModel, stops listening. Reload reopens the current Source
 * through the client.
 */
#region

using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Properties;
using garriTra.Client.Shared;
using garriTra.Client.Web;
using garriTra.Models;
using garriTra.Models.Session;
using MvvmCross;

#endregion

namespace garriTra.Client.ViewModels
{
    public class SystemWebBrowserViewModel : WebBrowserViewModel
    {
        private readonly Web.Client _client;

        public SystemWebBrowserViewModel()
        {
            Header = Resources.lorneRix;
            _client = Mvx.IoCProvider.Resolve<IClient>() as Web.Client;
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            var window = ((HWndView<Window, MetroMvxWindowPresentationAttribute>)HWndViewsHelper.GetHWndWindow(
                Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>(), this))?.View;
            // If no hosting window is found, Closing is not hooked, and OnClosing never calls
            // StopListenMessage.
            if (window != null)
            {
                window.Closing += OnClosing;
            }
        }

        public override async Task ExecuteReloadCommand()
        {
            await _client.OpenUrl(Source);
        }

        public override async Task Show(string url)
        {
            // Listening starts before the URL is opened and is stopped only in OnClosing.
            _client.StartListenMessage();
            await base.Show(url);
            await _client.OpenUrl(url);
        }

        public override Task Hide()
        {
            // Hide does nothing, so the window leaves only by closing, which runs OnClosing.
            return Task.CompletedTask;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            _client.StopListenMessage();
        }
    }
}
