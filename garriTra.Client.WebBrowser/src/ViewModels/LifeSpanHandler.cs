using CefSharp;
using garriTra.Client.Shared;

namespace garriTra.Client.WebBrowser.ViewModels
{
    /// <summary>
    /// Keeps all navigation in one embedded browser. Every popup request goes to the system browser
    /// instead of opening a new CEF window, and close requests are always deferred.
    /// </summary>
    public class LifeSpanHandler : ILifeSpanHandler
    {
        private readonly IClientService _clientService;

        public LifeSpanHandler(IClientService clientService)
        {
            _clientService = clientService;
        }

        /// <summary>
        /// Called on the UI thread before a new popup browser is created. The
        /// |browserControl| and |browserSettings| values represent the source of the
        /// popup request. The |targetUrl| and |targetFrameName| values indicate where the
        /// popup browser should navigate and may be empty if not specified with the
        /// request. The |targetDisposition| value indicates where the user intended to
        /// open the popup (e.g. current tab, new tab, etc) and will always be
        /// <see cref="WindowOpenDisposition.NewPopup"/> or
        /// <see cref="WindowOpenDisposition.NewForegroundTab" /> for popup requests. The
        /// |userGesture| value will be true if the popup was opened via explicit user
        /// gesture (e.g. clicking a link) or false if the popup opened automatically
        /// (e.g. via the DomContentLoaded event). The |popupFeatures| structure contains
        /// additional information about the requested popup window. To allow creation
        /// of the popup browser optionally modify |windowInfo|, |noJavascriptAccess| and
        /// |browserSettings| and return false. To cancel creation of the popup
        /// browser return true. The |targetFrameName| value will be an empty string if
        /// undefined. The popup browser will be parented to a new native window
        /// created in the Chromium process. Do not keep a reference to
        /// |browser.Host|, |browserControl|, |windowInfo|, or |popupFeatures| outside of this method.
        /// <see cref="T:CefSharp.ILifeSpanHandler" />
        /// </summary>
        /// <param name="browserControl">The browser control.</param>
        /// <param name="browser">The browser.</param>
        /// <param name="frame">The frame</param>
        /// <param name="targetUrl">The target URL.</param>
        /// <param name="targetFrameName">Name of the target frame.</param>
        /// <param name="targetDisposition">The target disposition.</param>
        /// <param name="userGesture">if set to <c>true</c> [user gesture].</param>
        /// <param name="popupFeatures">The popup features.</param>
        /// <param name="windowInfo">The window information.</param>
        /// <param name="browserSettings">The browser settings.</param>
        /// <param name="noJavascriptAccess">The no javascript access.</param>
        /// <param name="newBrowser">The new browser.</param>
        /// <returns>
        /// true if the existing popup browser created; otherwise, false.
        /// </returns>
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl,
            string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture,
            IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // No in-process popup browser is ever supplied. Returning true below cancels creation,
            // so this out value is not used.
            newBrowser = null;

            // Go to System Browser
            _clientService.OpenInSystemWebBrowser(targetUrl);

            // True cancels the CEF popup. The system browser is the only place the target opens.
            return true;
        }

        /// <summary>
        /// Called after a new browser is created. It is now safe to begin sending
        /// messages to this browser.
        /// <see cref="T:CefSharp.ILifeSpanHandler" />
        /// </summary>
        /// <param name="browserControl">The browser control.</param>
        /// <param name="browser">The browser.</param>
        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
            //NOOP
        }

        /// <summary>
        /// Called when a browser has received a request to close. This may result
        /// directly from a call to <see cref="IBrowserHost.CloseBrowser"/> or indirectly
        /// if the browser is parented to a top-level window created by CEF and the
        /// user attempts to close that window (by clicking the 'X' for example). The
        /// return value causes OnClose() to be called in top-down order starting with the root
        /// <see  cref="IBrowser"/>. If the browser
        /// is using <see cref="BrowserSettings.WindowlessRenderingEnabled"/> then the browser will be
        /// disposed by <see cref="ChromiumWebBrowser.OnParentChanged"/> after the returned value is processed by
        /// default. The browser control will also be disposed by OnAfterBrowserDestroyed
        /// Do not keep a reference to either the browser control, browser or browser host outside of this method
        /// Return value definition:
        /// Return false if the browser can be closed immediately.
        /// Return true if the browser should not be closed immediately.
        /// In this case you will normally pass off handling to your main window, once you
        /// have decided whether you want to close or cancel you
        /// can then call <see cref="IBrowserHost.CloseBrowser"/> again.
        /// <see cref="ILifeSpanHandler.DoClose(IWebBrowser, IBrowser)"/>
        /// </summary>
        /// <param name="browserControl">The browserControl.</param>
        /// <param name="browser">The browser.</param>
        /// <returns>
        /// false if the browser can be closed immediately; otherwise, true.
        /// </returns>
        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Always true, so every close request is deferred. Nothing in this handler calls
            // CloseBrowser again, and the window's Closing handler hides instead of closing.
            return true;
        }

        /// <summary>
        /// Called just before a browser is destroyed. Release all references to the
        /// browser object and do not attempt to execute any functions on the browser
        /// object, other than IsDisposed, after this point. <see cref="ChromiumWebBrowser"/> is destroyed via
        /// the <see cref="IDisposable"/> interface, at which time the underlying <see cref="IBrowser"/> is disposed also.
        /// <see cref="ILifeSpanHandler.OnBeforeClose(IWebBrowser, IBrowser)"/>
        /// </summary>
        /// <param name="browserControl">The browser control.</param>
        /// <param name="browser">The browser.</param>
        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
            //NOOP
        }
    }
}
