// Stand-in for CefSharp (CefSharp.Core): the browser, frame and handler interfaces.
using System;

namespace CefSharp
{
    /// <summary>A browser control.</summary>
    public interface IWebBrowser : IDisposable
    {
        /// <summary>The address last navigated to.</summary>
        string Address { get; }

        /// <summary>Navigates to an address.</summary>
        void Load(string url);

        /// <summary>The browser behind the control.</summary>
        IBrowser GetBrowser();
    }

    /// <summary>A browser instance.</summary>
    public interface IBrowser
    {
        /// <summary>The browser's host side.</summary>
        BrowserHost GetHost();
    }

    /// <summary>A frame of a page.</summary>
    public interface IFrame
    {
    }

    /// <summary>Features asked for by a page opening a popup.</summary>
    public interface IPopupFeatures
    {
    }

    /// <summary>The window a new browser is created in.</summary>
    public interface IWindowInfo
    {
    }

    /// <summary>The settings of a new browser.</summary>
    public interface IBrowserSettings
    {
    }

    /// <summary>How a page asks for a new window to be opened.</summary>
    public enum WindowOpenDisposition
    {
    }

    /// <summary>Handles popups and the lifetime of browsers.</summary>
    public interface ILifeSpanHandler
    {
        /// <summary>Before a popup opens; returning true cancels it.</summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl,
            string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture,
            IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);

        /// <summary>Before a browser closes; returning true lets it close.</summary>
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    /// <summary>Answers an authentication challenge.</summary>
    public interface IAuthCallback : IDisposable
    {
        /// <summary>Answers with these credentials.</summary>
        void Continue(string username, string password);
    }

    /// <summary>Handles requests of a browser.</summary>
    public interface IRequestHandler
    {
        /// <summary>
        /// A server or proxy asks for credentials; returning true means the callback will be
        /// answered, false cancels the request.
        /// </summary>
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy,
            string host, int port, string realm, string scheme, IAuthCallback callback);
    }

    /// <summary>The loading state of a browser changed.</summary>
    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public LoadingStateChangedEventArgs(bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
            : this(isLoading)
        {
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
            CanReload = canReload;
        }

        public bool IsLoading { get; }

        public bool CanGoBack { get; }

        public bool CanGoForward { get; }

        public bool CanReload { get; }
    }

    /// <summary>The result of evaluating a script.</summary>
    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        /// <summary>The value the script returned; null when it returned nothing.</summary>
        public object Result { get; set; }
    }
}

namespace CefSharp.Handler
{
    /// <summary>
    /// A request handler whose members can be overridden one by one; by default credentials are
    /// not given.
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        bool IRequestHandler.GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl,
            bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
        }

        protected virtual bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl,
            bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }
    }
}
