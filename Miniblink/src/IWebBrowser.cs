using System;

namespace Miniblink {
    /// <summary>
    /// A browser control over one IWebView.
    /// </summary>
    public interface IWebBrowser {
        IWebView WebView { get; }

        Uri Source { get; set; }

        bool CanGoBack { get; }

        bool CanGoForward { get; }

        void Navigate(Uri uri);

        void Navigate(string url);

        void NavigateToString(string text);

        void GoBack();

        void GoForward();

        /// <summary>
        /// noCache selects a reload that skips cached copies.
        /// </summary>
        void Refresh(bool noCache);
    }
}
