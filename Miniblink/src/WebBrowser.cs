/*
 * A Windows Forms control that hosts a Miniblink web view. The static constructor initializes the
 * native library once per process, and each instance creates its view and binds it to the window
 * handle once that handle exists. Navigation, history and reload calls are passed on to the view.
 */
using System;
using System.Windows.Forms;
using Miniblink.Core;

namespace Miniblink {
    public class WebBrowser : Control, IWebBrowser {
        private bool disposed;

        /// <summary>
        /// Runs before the first instance is built and skips initialization if the library reports
        /// it is already running.
        /// </summary>
        static WebBrowser() {
            if(MiniblinkApi.WkeIsInitialize()) {
                return;
            }
            MiniblinkApi.WkeInitialize();
        }

        public WebBrowser() {
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.WebView = new WebView();
        }

        public IWebView WebView { get; }

        public void Navigate(Uri uri) {
            Navigate(uri.ToString());
        }

        public void Navigate(string url) {
            this.WebView?.LoadUrl(url);
        }

        public void NavigateToString(string text) {
            this.WebView?.LoadHtml(text);
        }

        public void GoBack() {
            this.WebView?.GoBack();
        }

        public void GoForward() {
            this.WebView?.GoForward();
        }

        public void Refresh(bool noCache) {
            this.WebView?.Reload();
        }

        public Uri Source {
            // Returns null when the view has no URL. A non-empty URL that is not absolute makes
            // the Uri constructor throw.
            get => string.IsNullOrEmpty(this.WebView?.Url) ? null : new Uri(this.WebView.Url);
            set => Navigate(value);
        }

        public bool CanGoBack => this.WebView?.CanGoBack ?? false;

        public bool CanGoForward => this.WebView?.CanGoForward ?? false;

        protected override void Dispose(bool disposing) {
            // The flag makes repeated Dispose calls do nothing.
            if(disposed) {
                return;
            }

            // The view is released only on an explicit Dispose, not from a finalizer.
            if(disposing) {
                this.WebView?.Dispose();
            }
            disposed = true;
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);

            // Design-time instances get no bound view.
            if(DesignMode) {
                return;
            }

            // Bind needs the native window handle, which first exists in this handler.
            this.WebView.Bind(Handle);
        }
    }
}
