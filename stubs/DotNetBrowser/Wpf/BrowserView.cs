// Stand-in for DotNetBrowser.Wpf: the WPF view of a browser. It draws no page.
using System;
using System.Windows.Controls;
using DotNetBrowser.Browser;

namespace DotNetBrowser.Wpf
{
    /// <summary>The WPF control showing a browser; empty until InitializeFrom binds one.</summary>
    public class BrowserView : ContentControl
    {
        /// <summary>The browser the view shows; null until bound.</summary>
        public IBrowser Browser { get; private set; }

        public void InitializeFrom(IBrowser browser)
        {
            Browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }
    }
}
