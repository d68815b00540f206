/*
 * A WPF window that hosts a WebBrowser control: Navigate loads a page, and Track calls a script
 * function on whatever page is loaded, so a page must finish loading before tracking can have any
 * effect.
 */
namespace garriTra.Client.Windows {
    using System;
    using System.Windows;
    
    
    /// <summary>
    /// TrackWindow
    /// </summary>
    public partial class TrackWindow : System.Windows.Window {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TrackWindow() {
            this.InitializeComponent();
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Navigate(string url) {
            this.WebBrowser.Navigate(url);
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Track(params object[] args) {
            try {
                // The arguments are passed to the script function in order; any exception, such as
                // one from a page that has not loaded or lacks the function, is swallowed, so
                // Track never throws.
                this.WebBrowser.InvokeScript("_trackEvent", args);
            } catch (global::System.Exception) {
            }
        }
    }
}
