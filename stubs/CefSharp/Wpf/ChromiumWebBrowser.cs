// Stand-in for CefSharp.Wpf: the ChromiumWebBrowser WPF control. No page is rendered: navigating
// records the address, and script evaluation does nothing and returns an empty result.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    /// <summary>
    /// A browser control. It shows no page; it keeps the address and history of what it was asked
    /// to load, and counts as initialised once it is loaded into a window.
    /// </summary>
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(ChromiumWebBrowser),
            new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).TitleChanged?.Invoke(d, e)));

        public static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser),
            new PropertyMetadata(false, (d, e) => ((ChromiumWebBrowser)d).IsBrowserInitializedChanged?.Invoke(d, e)));

        private readonly List<string> _history = new List<string>();
        private readonly Browser _browser = new Browser();
        private int _current = -1;

        public ChromiumWebBrowser()
        {
            Loaded += (s, e) =>
            {
                if (!IsDisposed)
                {
                    IsBrowserInitialized = true;
                }
            };
        }

        public ChromiumWebBrowser(string initialAddress) : this()
        {
            Load(initialAddress);
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            private set => SetValue(AddressProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool IsBrowserInitialized
        {
            get => (bool)GetValue(IsBrowserInitializedProperty);
            private set => SetValue(IsBrowserInitializedProperty, value);
        }

        public bool CanGoBack => _current > 0;

        public bool CanGoForward => _current >= 0 && _current < _history.Count - 1;

        public bool IsDisposed { get; private set; }

        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public event DependencyPropertyChangedEventHandler TitleChanged;

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        /// <summary>Navigates to <paramref name="url"/>: records it as the address, dropping forward history.</summary>
        public void Load(string url)
        {
            ThrowIfDisposed();
            if (_current < _history.Count - 1)
            {
                _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            }
            _history.Add(url);
            _current = _history.Count - 1;
            Navigate();
        }

        /// <summary>Shows <paramref name="html"/> as the page at <paramref name="url"/>: the address is recorded as by Load.</summary>
        public void LoadHtml(string html, string url)
        {
            // The html argument is ignored, unlike CefSharp, where that markup becomes the page
            // shown at the url.
            Load(url);
        }

        /// <summary>
        /// ignoreCache is ignored here, unlike CefSharp, which passes it on so the reload can
        /// bypass the cache.
        /// </summary>
        public void Reload(bool ignoreCache = false)
        {
            ThrowIfDisposed();
            if (_current >= 0)
            {
                Navigate();
            }
        }

        public void Back()
        {
            ThrowIfDisposed();
            if (CanGoBack)
            {
                _current--;
                Navigate();
            }
        }

        public void Forward()
        {
            ThrowIfDisposed();
            if (CanGoForward)
            {
                _current++;
                Navigate();
            }
        }

        /// <summary>There are no developer tools to show.</summary>
        public void ShowDevTools()
        {
            ThrowIfDisposed();
        }

        /// <summary>Runs no script: the response is a success with no result.</summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            ThrowIfDisposed();
            return Task.FromResult(new JavascriptResponse { Success = true });
        }

        public IBrowser GetBrowser()
        {
            ThrowIfDisposed();
            return _browser;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            IsBrowserInitialized = false;
        }

        private void Navigate()
        {
            Address = _history[_current];
            // Both loading-state events fire synchronously on the caller's thread, one right after
            // the other. In CefSharp they arrive later, from a CEF thread, as the page actually
            // loads.
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true, CanGoBack, CanGoForward, false));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false, CanGoBack, CanGoForward, true));
        }

        private void ThrowIfDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ChromiumWebBrowser));
            }
        }

        private sealed class Browser : IBrowser
        {
            private readonly BrowserHost _host = new BrowserHost(new RequestContext());

            public BrowserHost GetHost() => _host;
        }
    }
}
