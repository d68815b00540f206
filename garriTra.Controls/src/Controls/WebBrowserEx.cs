/*
 * Shows a Miniblink web view inside a Windows Forms host and sends outward navigation to the
 * system browser. When the template is applied, the view is created and bound to the host's native
 * window. It is given the HTTP proxy from the resolved IClient and a local storage folder, and its
 * events are hooked before the current Source is loaded. Later Source changes reload the view.
 * Link clicks, new-window requests, a missing view and load errors all hand the URL to the
 * client's OpenUrl. Right-clicking the open-externally button shows the developer tools.
 */
namespace garriTra.Controls.Controls {
    using Miniblink;
    using Miniblink.Core;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;
    using garriTra.Controls.Properties;
    using garriTra.IoC;
    using garriTra.Models.Session;
    using DryIoc;
    using garriTra.Core;
    using garriTra.Helpers.ThreadingHelper;
    using garriTra.Models.Proxy;
    using Telerik.Windows.Controls;

    /// <summary>
    /// web浏览器
    /// </summary>
    [TemplatePart(Name = "PART_BusyIndicator", Type = typeof(Border))]
    [TemplatePart(Name = "PART_WebBrowserHost", Type = typeof(WindowsFormsHost))]
    [TemplatePart(Name = "PART_OpenInSystemWebBrowserButton", Type = typeof(Button))]
    public class WebBrowserEx : Control {
        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(WebBrowserEx),
            new PropertyMetadata(null));

        /// <summary>
        /// 源路径
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(string), typeof(WebBrowserEx),
            new FrameworkPropertyMetadata(null, SourcePropertyChangedCallback));

        /// <summary>
        /// 按钮显示状态
        /// </summary>
        public static readonly DependencyProperty ButtonVisibilityProperty = DependencyProperty.Register(
            nameof(ButtonVisibility), typeof(Visibility), typeof(WebBrowserEx),
            new PropertyMetadata(Visibility.Visible));

        static WebBrowserEx() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WebBrowserEx), new FrameworkPropertyMetadata(typeof(WebBrowserEx)));
        }

        /// <summary>
        /// web浏览器内核控件
        /// </summary>
        public IWebView WebView { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// 源路径
        /// </summary>
        public string Source {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// 按钮显示状态
        /// </summary>
        public Visibility ButtonVisibility {
            get => (Visibility)GetValue(ButtonVisibilityProperty);
            set => SetValue(ButtonVisibilityProperty, value);
        }

        private Border BusyIndicator;

        private IClient client;
        private WindowsFormsHost windowsFormsHost;

        private Button OpenInSystemWebBrowserButton;

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            windowsFormsHost = GetTemplateChild("PART_WebBrowserHost") as WindowsFormsHost;
            if (windowsFormsHost != null) {
                try {
                    WebView = new WebView();
                    // Bind needs the native handle of the hosted Windows Forms child. Any
                    // exception here or below is caught, and WebView is left null.
                    WebView.Bind(windowsFormsHost.Child.Handle);

                    // The resolved client is kept in a field because NavigateSystemUrl later uses
                    // it to open URLs outside the control.
                    client = GlobalContainer.Instance.Resolve<IClient>();
                    var proxy = client?.GetProxySetting();
                    // A proxy is applied only when the host is non-blank and a port is set, and it
                    // is always of HTTP type.
                    if (proxy != null &&
                        !(string.IsNullOrWhiteSpace(proxy.Host))) {
                        if (proxy.Port.HasValue) {
                            WebView.SetProxy(new WkeProxy {
                                Type = WkeProxyType.Http,
                                HostName = proxy.Host,
                                Port = (ushort)proxy.Port.Value,
                                UserName = proxy.UserName,
                                Password = proxy.Password,
                            });
                        }
                    }
                    WebView.SetLocalStorageFullPath(Path.Combine(ProductPaths.GetTempFolder(), "LocalStorage"));

                    WebView.TitleChanged -= this.WebView_TitleChanged;
                    WebView.TitleChanged += this.WebView_TitleChanged;
                    WebView.Navigation -= this.WebView_Navigation;
                    WebView.Navigation += this.WebView_Navigation;
                    WebView.CreateView -= this.WebView_CreateView;
                    WebView.CreateView += this.WebView_CreateView;
                } catch (Exception ex) {
                    // A null WebView makes OnSourceChanged send the page to the system browser
                    // instead of loading it inline.
                    WebView = null;
                    Logger.Error(ex, "fail to create inner web browser");
                }
            }

            // The result is cast to RadButton, so a template part of another button type leaves
            // this field null. OnSourceChanged then returns early and never loads anything.
            this.OpenInSystemWebBrowserButton = this.GetTemplateChild("PART_OpenInSystemWebBrowserButton") as RadButton;
            if (OpenInSystemWebBrowserButton != null) {
                OpenInSystemWebBrowserButton.Click -= this.btnOpenInSystemWebBrowser_OnClick;
                OpenInSystemWebBrowserButton.Click += this.btnOpenInSystemWebBrowser_OnClick;
                OpenInSystemWebBrowserButton.PreviewMouseRightButtonUp -= this.OpenInSystemWebBrowserButton_OnPreviewMouseRightButtonUp;
                OpenInSystemWebBrowserButton.PreviewMouseRightButtonUp += this.OpenInSystemWebBrowserButton_OnPreviewMouseRightButtonUp;
            }

            this.BusyIndicator = this.GetTemplateChild("PART_BusyIndicator") as Border;

            // This loads a Source that was set before the template existed; at that point the
            // change callback returned early because the parts were still null.
            OnSourceChanged(this.Source);
        }

        private static void SourcePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var browser = d as WebBrowserEx;
            if (browser == null) {
                return;
            }

            browser.OnSourceChanged((string)e.NewValue);
        }

        private void WebView_TitleChanged(object sender, WkeTitleChangedEventArgs e) {
            try {
                // SetCurrentValue updates Title without removing a binding the host may have
                // placed on it.
                this.SetCurrentValue(TitleProperty, e.Title);
            } catch (Exception) {
                this.SetCurrentValue(TitleProperty, string.Empty);
            }
        }

        /// <summary>
        /// Only link clicks are diverted. Other navigation types continue inside the view and show
        /// the redirecting text until TitleChanged supplies the real title.
        /// </summary>
        private void WebView_Navigation(object sender, WkeNavigationEventArgs e) {
            // 点击链接的导航都使用外部访问
            if (e.NavigationType == WkeNavigationType.LinkClick) {
                e.Cancel = true;
                this.NavigateSystemUrl(e.Url);
                return;
            }
            this.SetCurrentValue(TitleProperty, Properties.Resources.WebBrowser_Redirecting);
        }

        private void WebView_CreateView(object sender, WkeCreateViewEventArgs e) {
            // Every request for a new window is cancelled and opened in the system browser, so the
            // embedded view never creates a second view.
            e.Cancel = true;
            this.NavigateSystemUrl(e.Url);
        }

        private void btnOpenInSystemWebBrowser_OnClick(object sender, RoutedEventArgs e) {
            this.NavigateSystemUrl();
        }

        private void OnSourceChanged(string source) {
            // Nothing loads until all three parts exist; OnApplyTemplate calls this again once
            // they do.
            if (this.BusyIndicator == null ||
                this.windowsFormsHost == null ||
                this.OpenInSystemWebBrowserButton == null) {
                return;
            }

            // These two lines undo the state left by an earlier fallback, which hid the host and
            // showed the busy indicator.
            this.BusyIndicator.Visibility = Visibility.Collapsed;
            this.windowsFormsHost.Visibility = Visibility.Visible;

            if (WebView == null) {
                // can not find inner browser
                this.NavigateSystemUrl();
                return;
            }
            try {
                // A null Source loads about:blank, so the previous page is cleared rather than
                // left on screen.
                WebView.LoadUrl(source ?? "about:blank");


            } catch (Exception ex) {
                Logger.Error(ex, "fail to navigate url");
                this.NavigateSystemUrl();
            }
        }

        private void NavigateSystemUrl() {
            // Source is preferred over the view's current URL. With both blank, nothing happens
            // and the host stays visible.
            var url = this.Source ?? WebView?.Url;
            if (string.IsNullOrWhiteSpace(url)) {
                return;
            }

            // The host is hidden, not collapsed, so it keeps its layout space while the busy
            // indicator stands in for the page that is opening externally.
            this.windowsFormsHost.Visibility = Visibility.Hidden;
            this.BusyIndicator.Visibility = Visibility.Visible;

            this.NavigateSystemUrl(url);
        }

        private void NavigateSystemUrl(string url) {
            // The call goes through DispatcherHelper.RunAsync rather than straight to OpenUrl. If
            // no client was resolved, no URL is opened.
            DispatcherHelper.RunAsync(() => this.client?.OpenUrl(url));

        }

        private void OpenInSystemWebBrowserButton_OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            // The developer tools page is expected at front_end/inspector.html under the
            // application folder. Without that file, or without a WebView, the right-click does
            // nothing.
            var devToolsHtml = Path.Combine(ProductPaths.AppDomainFolder, "front_end", "inspector.html");
            if (!File.Exists(devToolsHtml)) {
                return;
            }

            WebView?.ShowDevTools(devToolsHtml);
        }
    }
}
