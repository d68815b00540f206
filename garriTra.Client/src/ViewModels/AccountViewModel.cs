/*
 * Drives an embedded Miniblink browser dialog with back, forward and reload commands. The view
 * hands over its WebBrowserEx through WebBrowserLoadedCommand, and until then every command either
 * reports that it cannot run or does nothing. Once loaded, each navigation event makes the back
 * and forward commands recheck CanGoBack and CanGoForward, so bound buttons enable and disable as
 * history changes.
 */
namespace garriTra.Client.ViewModels
{
    using System.Runtime.CompilerServices;
    using System.Windows;

    using garriTra.Client.Views.WebBrowser;
    using garriTra.Controls.Controls;
    using garriTra.Controls.Models;
    using garriTra.Models.Plugin;

    using Miniblink.Core;

    using Prism.Commands;

    public class AccountViewModel : MetroFuncDialogModel
    {
        #region Fields

        private DelegateCommand m_GoBackCommand;

        private DelegateCommand m_GoForwardCommand;

        private DelegateCommand m_ReloadCommand;

        private string titleVal;

        private string urlVal;

        /// <summary>
        /// Null until WebBrowserLoaded runs; every command checks it before reaching the WebView.
        /// </summary>
        private WebBrowserEx webBrowser;

        private DelegateCommand<WebBrowserEx> m_GridLoadedCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Names WebBrowserView as the view type for this dialog model.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AccountViewModel(IMetroDialogModel viewModel)
            : base(viewModel) => ViewType = typeof(WebBrowserView);

        #endregion

        #region Public Properties

        /// <summary>
        /// Each command is created on first read and then cached, so the instance bound in the view
        /// is the same one OnNavigationChanged raises CanExecuteChanged on.
        /// </summary>
        public DelegateCommand<WebBrowserEx> WebBrowserLoadedCommand
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.m_GridLoadedCommand ?? (this.m_GridLoadedCommand = new DelegateCommand<WebBrowserEx>(WebBrowserLoaded)); }
        }

        /// <summary>
        /// Can run only when a browser and its WebView exist and forward history is available; a
        /// null anywhere in the chain yields null, which does not equal true.
        /// </summary>
        public DelegateCommand GoForwardCommand
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return m_GoForwardCommand ?? (m_GoForwardCommand = new DelegateCommand(GoForward, () => webBrowser?.WebView?.CanGoForward == true)); }
        }

        public DelegateCommand GoBackCommand
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return m_GoBackCommand  ?? (m_GoBackCommand = new DelegateCommand(GoBack, () => webBrowser?.WebView?.CanGoBack == true)); }
        }

        /// <summary>
        /// Always enabled; before a browser is loaded, Execute finds webBrowser null and does
        /// nothing.
        /// </summary>
        public DelegateCommand ReloadCommand
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.m_ReloadCommand ?? (this.m_ReloadCommand = new DelegateCommand(this.Reload, () => true)); }
        }

        public string Url
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return urlVal; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { this.SetProperty(ref urlVal, value); }
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return titleVal; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { this.SetProperty(ref titleVal, value); }
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void WebBrowserLoaded(WebBrowserEx wb)
        {
            this.webBrowser = wb;
            // This subscription is what keeps the back and forward enabled state current after
            // each navigation.
            this.webBrowser.WebView.Navigation += this.OnNavigationChanged;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void GoForward()
        {
            this.webBrowser?.WebView?.GoForward();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void GoBack()
        {
            this.webBrowser?.WebView?.GoBack();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Reload()
        {
            this.webBrowser?.WebView.Reload();
        }

        /// <summary>
        /// Reads the properties rather than the fields, so a command not yet bound is created here
        /// before its CanExecuteChanged is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void OnNavigationChanged(object sender, WkeNavigationEventArgs e)
        {
            GoForwardCommand.RaiseCanExecuteChanged();
            GoBackCommand.RaiseCanExecuteChanged();
        }

        #endregion
    }
}
