/*
 * Shows a web page in an embedded browser inside a MahApps window, sending caller-supplied request
 * headers. NavigateUrl stores the URL and headers and starts loading the page. Once a page has
 * loaded, the window takes its title from the page. If the page's host matches an entry in the
 * auto-close list, the page is handed to the system browser instead. A button does the same
 * hand-off on request, with the stored headers added to the URL as query parameters, and then the
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using garriTra.Controls.Helpers;
using garriTra.Helpers.WebHelper;
using MahApps.Metro.Controls;

namespace garriTra.Controls.Controls {
    /// <summary>
    /// WebBrowserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserWindow : MahApps.Metro.Controls.MetroWindow {
        /// <summary>
        /// Host fragments matched by substring, so any host containing an entry counts as a match.
        /// </summary>
        private readonly List<string> _autoCloseHosts;
        private readonly Storyboard _openInWebBrowserStoryboard;
        private Dictionary<string, string> _requestHeaders;
        private string _url;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebBrowserWindow" /> class.
        /// </summary>
        public WebBrowserWindow() {
            _autoCloseHosts = new List<string> {
                "pptlogin.teacher.com.cn"
            };
            InitializeComponent();
            // Can be null if the resource is missing, which is why its use below is
            // null-conditional.
            _openInWebBrowserStoryboard = TryFindResource("OpenInWebBrowserStoryboard") as Storyboard;
        }

        /// <summary>
        /// 设置browser
        /// </summary>
        /// <param name="url"></param>
        /// <param name="headers"></param>
        public void NavigateUrl(string url, Dictionary<string, string> headers) {
            _url = url;
            _requestHeaders = headers;
            // Headers become one CRLF-separated string of Key:Value lines, for example
            // {"A":"1","B":"2"} gives "A:1\r\nB:2", which is passed as the additional-headers
            // argument.
            var headerString = headers == null
                ? ""
                : string.Join("\r\n", headers.ToList().Select(pair => pair.Key + ":" + pair.Value));
            WebBrowser.Navigate(new Uri(url), "", null, headerString);
        }

        /// <summary>
        /// 如果加载web页面失败，尝试在默认浏览器中打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenWebBrowserButton_OnClick(object sender, RoutedEventArgs e) {
            OpenUrlInBrowser();
        }

        /// <summary>
        /// 解决OBJECT不支持此属性或方法的问题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowserWindow_Loaded(object sender, RoutedEventArgs e) {
            WebBrowserHelper.SetActiveXSilent(WebBrowser, true);
        }

        /// <summary>
        /// 加载完毕前显示OpenInWebBrowserButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowser_OnLoaded(object sender, RoutedEventArgs e) {
            // Starts the storyboard on the system-browser button as soon as the browser control
            // loads, so the button is offered before any page finishes.
            _openInWebBrowserStoryboard?.Begin(OpenInSystemWebBrowserButton);
        }

        /// <summary>
        /// 加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowser_OnNavigated(object sender, NavigationEventArgs e) {
            //如果是自动关闭的站点，则在默认浏览器中打开并关闭窗口
            if (_autoCloseHosts.Any(s => WebBrowser.Source.Host.Contains(s))) {
                OpenUrlInBrowser();
                return;
            }
            dynamic document = WebBrowser.Document;
            // The document is read dynamically, and the title is copied only when it is really a
            // string.
            if (document?.title is string) {
                Title = document.title;
            }
        }

        /// <summary>
        /// 将页面打开
        /// </summary>
        private void OpenUrlInBrowser() {
            // Prefers the page currently shown, so redirects are kept, and uses the stored URL
            // only when there is no source yet.
            var uri = WebBrowser.Source ?? new Uri(_url);
            var queryString = HttpUtility.ParseQueryString(uri.Query);
            if (_requestHeaders != null) {
                foreach (var pair in _requestHeaders) {
                    // Colons are removed and the key is lowercased; a header "Token:" with value
                    // "x" becomes the query pair token=x, replacing any existing token parameter.
                    var headerKey = pair.Key.Replace(":", "");
                    queryString[headerKey.ToLower()] = pair.Value;
                }
            }
            var urlBuilder = new UriBuilder(uri){
                Query = queryString.ToString()
            };
            UrlHelper.OpenUrl(urlBuilder.ToString());

            Close();
        }
    }
}
