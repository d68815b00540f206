using System;
using Miniblink.Core;

namespace Miniblink {
    /// <summary>
    /// One engine view drawn into a host window.
    /// </summary>
    public interface IWebView : IDisposable {
        event EventHandler<WkeTitleChangedEventArgs> TitleChanged;

        /// <summary>
        /// Raised before a navigation; setting Cancel stops it.
        /// </summary>
        event EventHandler<WkeNavigationEventArgs> Navigation;

        /// <summary>
        /// Raised when a page asks for a new window; setting Cancel opens none.
        /// </summary>
        event EventHandler<WkeCreateViewEventArgs> CreateView;

        string Url { get; }

        string Title { get; }

        bool CanGoBack { get; }

        bool CanGoForward { get; }

        /// <summary>
        /// Draws the view into the window and feeds it the window's input.
        /// </summary>
        void Bind(IntPtr hWnd);

        void LoadUrl(string url);

        void LoadHtml(string html);

        void GoBack();

        void GoForward();

        void Reload();

        void SetProxy(WkeProxy proxy);

        void SetLocalStorageFullPath(string path);

        void ShowDevTools(string path);
    }
}
