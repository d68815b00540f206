/*
 * Hosts a WPF WebBrowser from the template that navigates to Source and copies the loaded page's
 * title into Title. When a navigation lands on a host in the built-in list, or the template's open
 * button is clicked, the current address is handed to UrlHelper.OpenUrl and IsHintVisible turns
 * true; a new Source turns it false again. Setting IsOpen to false sets Source to "about:blank",
 * which through OnSourceChanged navigates the browser off the previous page.
 */
using garriTra.Controls.Helpers;

using garriTra.Helpers.WebHelper;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Linq;

using System.Windows;

using System.Windows.Controls;


using Log = garriTra.Logger.Log;

using HttpUtility = System.Web.HttpUtility;

namespace garriTra.Controls.Controls
{
    [TemplatePart(Name = "WebBrowser", Type = typeof(WebBrowser))]
    [TemplatePart(Name = "OpenInSystemWebBrowserButton", Type = typeof(Button))]

    public class WebBrowserControl : Control
    {
        /// <summary>
        /// Host substrings checked against each navigated page's host; filled once per instance in
        /// the constructor.
        /// </summary>
        private readonly List<string> _builtInSourceHost;
        private Button _openInSystemWebBrowserButton;
        private WebBrowser _webBrowser;

        static WebBrowserControl()
        {
            TitleProperty = DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(WebBrowserControl),
                new PropertyMetadata(default(string)));

            SourceProperty = DependencyProperty.Register(
                nameof(Source),
                typeof(string),
                typeof(WebBrowserControl),
                new PropertyMetadata(OnSourceChanged));

            IsOpenProperty = DependencyProperty.Register(
                nameof(IsOpen),
                typeof(bool),
                typeof(WebBrowserControl),
                new PropertyMetadata(false, OnIsOpenChanged));

            IsHintVisibleProperty = DependencyProperty
                .Register(
                    nameof(IsHintVisible),
                    typeof(bool),
                    typeof(WebBrowserControl),
                    new PropertyMetadata(false));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(WebBrowserControl), new FrameworkPropertyMetadata(typeof(WebBrowserControl)));
        }

        public WebBrowserControl()
        {
            _builtInSourceHost = new List<string>()
            {
                "www.builtin-host.example",
            };
        }

        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty IsOpenProperty;
        public static readonly DependencyProperty IsHintVisibleProperty;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public bool IsHintVisible
        {
            get => (bool)GetValue(IsHintVisibleProperty);
            set => SetValue(IsHintVisibleProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _webBrowser = GetTemplateChild("WebBrowser") as WebBrowser;
            if (_webBrowser != null)
            {
                // Runs after every completed navigation, including ones started from Navigate in
                // OnSourceChanged.
                _webBrowser.Navigated += (a, b) =>
                {
                    //如果 Source 属于内置的域名

                    if (_builtInSourceHost.Any(v => _webBrowser.Source.Host.Contains(v)))
                    {
                        OpenUrl();
                        return;
                    }

                    // Read late-bound because the document's type is not known statically; a
                    // missing or failing Title member ends in the catch, which clears Title.
                    dynamic documentDynamic = _webBrowser.Document;

                    try
                    {
                        if (documentDynamic?.Title is string titleStr)
                        {
                            this.SetCurrentValue(TitleProperty, titleStr);
                        }
                    }
                    catch (Exception)
                    {
                        this.SetCurrentValue(TitleProperty, string.Empty);
                    }
                };

                // A Source set before the template was applied is navigated now; the event args
                // are unused by OnSourceChanged, so default is enough.
                WebBrowserHelper.SetActiveXSilent(_webBrowser, true);

                // A Source set before the template was applied is navigated now.
                OnSourceChanged(this, default(DependencyPropertyChangedEventArgs));
            }

            _openInSystemWebBrowserButton = GetTemplateChild("OpenInSystemWebBrowserButton") as Button;
            if (_openInSystemWebBrowserButton != null)
            {
                _openInSystemWebBrowserButton.Click += (a, b) => OpenUrl();
            }
        }

        private static void OnSourceChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var control = source as WebBrowserControl;

            // A null Source neither navigates nor clears the hint.
            if (!(control is { } controlInfo) || controlInfo.Source == null)
            {
                return;
            }

            // Each new Source hides the hint that OpenUrl shows after handing a page off.
            controlInfo.SetCurrentValue(IsHintVisibleProperty, false);

            controlInfo.IsHintVisible = false;

            // Navigate errors are logged, not rethrown, so a malformed Source leaves the control
            // in place with its previous page.
            try
            {
                // If the template has not been applied yet, _webBrowser is null; OnApplyTemplate
                // navigates to the Source then.
                controlInfo._webBrowser?.Navigate(controlInfo.Source);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "WebBrowserControl OnSourceChanged");
            }
        }

        private static void OnIsOpenChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // Only the close direction acts; reopening leaves Source as it is.
            if (source is WebBrowserControl control && !control.IsOpen)
            {
                control.SetCurrentValue(SourceProperty, "about:blank");
            }
        }

        /// <summary>
        /// Prefers the address the browser is on, falling back to the Source property when it has
        /// not navigated yet.
        /// </summary>
        private void OpenUrl()
        {
            //查询字符串反转义特殊 url
            var currentUrl = _webBrowser.Source ?? new Uri(Source);

            // The query is parsed into decoded name/value pairs and serialized again by the
            // collection's ToString, so the query sent on is re-encoded by HttpUtility's rules
            // instead of copied as the raw text.
            NameValueCollection collection = HttpUtility.ParseQueryString(currentUrl.Query);

            var uriBuilder = new UriBuilder(currentUrl)
            {
                Query = collection.ToString()
            };

            UrlHelper.OpenUrl(uriBuilder.ToString());
            // Shown until the next Source change clears it in OnSourceChanged.
            IsHintVisible = true;
        }
    }
}
