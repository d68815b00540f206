/*
 * Exposes browser-window operations under the native name "Browser" to COM callers; ComVisible
 * with an AutoDual class interface lets them call these methods by name. Each method parses the
 * incoming message with Try into a config type and forwards it to the matching async call on the
 * injected browser manager. Most calls also pass the calling page's browser, config.Browser, so
 * the manager can tell which page made the request.
 */
using System.Runtime.InteropServices;
using garriTra.Helpers;
using garriTra.Models.Client;
using garriTra.Models.Plugin;

namespace garriTra.Client.Core.Browser
{
    [Models.Plugin.Native("Browser")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Native : INative
    {
        /// <summary>
        /// Supplied once through the constructor and shared by every call below.
        /// </summary>
        private readonly IBrowserManager _browserManager;

        public Native(IBrowserManager browserManager)
        {
            _browserManager = browserManager; 
        }

        /// <summary>
        /// Open forwards only the parsed window config; no calling browser is passed.
        /// </summary>
        public object Open(INative.Message config)
        {
            return config.Try<BrowserWindowConfig>(parsedConfig => _browserManager.OpenAsync(parsedConfig));
        }
        
        public object ShowDevTools(INative.Message config)
        {
            // Unlike the other calls, the calling page's browser is not forwarded here; null is
            // passed in its place.
            return config.Try<BrowserWindowConfig>(parsedConfig =>
                _browserManager.ShowDevToolsAsync(parsedConfig, null));
        }

        public object Reload(INative.Message config)
        {
            // The message is parsed as an id config; the calling page's browser is passed too, so a
            // config without an id acts on that page.
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.ReloadAsync(parsedConfig, config.Browser));
        }

        /// <summary>
        /// Close has the same shape as Reload: an id config plus the calling page's browser.
        /// </summary>
        public object Close(INative.Message config)
        {
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.CloseAsync(parsedConfig, config.Browser));
        }

        /// <summary>
        /// Uses the two-type-argument Try, pairing BrowserIdConfig with BrowserWindowConfig.
        /// </summary>
        public object GetWindow(INative.Message config)
        {
            return config.Try<BrowserIdConfig, BrowserWindowConfig>(parsedConfig =>
                _browserManager.GetWindowAsync(parsedConfig, config.Browser));
        }

        /// <summary>
        /// Unlike Get, Set parses a full window config, not just an id.
        /// </summary>
        public object SetWindow(INative.Message config)
        {
            return config.Try<BrowserWindowConfig>(parsedConfig => _browserManager.SetWindowAsync(parsedConfig, config.Browser));
        }
        
        public object GetHWnd(INative.Message config)
        {
            return config.Try<BrowserIdConfig, BrowserHWndConfig>(parsedConfig => _browserManager.GetHWndAsync(parsedConfig, config.Browser));
        }

        public object DragMoveWindow(INative.Message config)
        {
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.DragMoveWindowAsync(parsedConfig, config.Browser));
        }
    }
}
