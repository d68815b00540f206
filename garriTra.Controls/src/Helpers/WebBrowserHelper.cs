/*
 * Adds an attached boolean that, on a WPF WebBrowser, sets the Silent property of the underlying
 * ActiveX browser object. Changing the value only hooks the control's Loaded event. The value is
 * read again and applied when Loaded fires, through a non-public instance fetched by reflection
 * and a dynamic COM call.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Controls.Helpers
{
    public static class WebBrowserHelper
    {
        public static readonly DependencyProperty ActiveXSilentProperty = DependencyProperty.RegisterAttached(
            "ActiveXSilent", typeof(bool), typeof(WebBrowserHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, SetSilent)
        );

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetActiveXSilent(DependencyObject element, bool value)
        {
            element.SetValue(ActiveXSilentProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetActiveXSilent(DependencyObject element)
        {
            return (bool)element.GetValue(ActiveXSilentProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetSilent(DependencyObject e, DependencyPropertyChangedEventArgs n)
        {
            var browser = e as WebBrowser;
            if (browser == null)
                return;
            // Removing the handler before adding it keeps one subscription per browser however
            // often the value changes.
            browser.Loaded -= Browser_Loaded;
            browser.Loaded += Browser_Loaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Browser_Loaded(object e, RoutedEventArgs n)
        {
            var browser = e as WebBrowser;
            if (browser == null)
                return;

            // A null instance skips the assignment.
            dynamic activeX = browser.GetActiveXInstance();
            if (activeX != null)
            {
                activeX.Silent = GetActiveXSilent(browser);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object GetActiveXInstance(this WebBrowser e)
        {
            // Reads the internal ActiveXInstance property with an empty argument list.
            return e.GetType().InvokeMember("ActiveXInstance",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty, null, e, new object[] { });
        }
    }
}
