using System.Runtime.InteropServices;
using garriTra.Helpers;
using garriTra.Models.Client;
using garriTra.Models.Plugin;

namespace garriTra.Client.Core.Browser
{
    /// <summary>
    /// Exposed to add-in pages under the name "Browser"; each public method takes one message and
    /// hands the parsed config to the shared browser manager.
    /// </summary>
    [Models.Plugin.Native("Browser")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Native : INative
    {
        private readonly IBrowserManager _browserManager;

        public Native(IBrowserManager browserManager)
        {
            _browserManager = browserManager; 
        }

        public object Open(INative.Message config)
        {
            return config.Try<BrowserWindowConfig>(parsedConfig => _browserManager.AddInstance(parsedConfig));
        }
        
        public object ShowDevTools(INative.Message config)
        {
            // Unlike the other calls, no raw message string is forwarded here; null is passed in
            // its place.
            return config.Try<BrowserWindowConfig>(parsedConfig =>
                _browserManager.ShowInstanceDevTools(parsedConfig, null));
        }

        public object Reload(INative.Message config)
        {
            // The message is passed twice: parsed as an id config, and as its raw string, which
            // the manager also receives.
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.ReloadInstance(parsedConfig, config.As<string>()));
        }

        public object Close(INative.Message config)
        {
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.RemoveInstance(parsedConfig, config.As<string>()));
        }

        public object GetWindow(INative.Message config)
        {
            // Parses the request as an id config but returns the result shaped as a full window
            // config.
            return config.Try<BrowserIdConfig, BrowserWindowConfig>(parsedConfig =>
                _browserManager.GetInstance(parsedConfig, config.As<string>()));
        }

        public object SetWindow(INative.Message config)
        {
            return config.Try<BrowserWindowConfig>(parsedConfig => _browserManager.SetInstance(parsedConfig, config.As<string>()));
        }
        
        public object GetHWnd(INative.Message config)
        {
            // Same as GetWindow, but the result is shaped as a window-handle config.
            return config.Try<BrowserIdConfig, BrowserHWndConfig>(parsedConfig => _browserManager.GetInstanceHwnd(parsedConfig, config.As<string>()));
        }

        public object DragMoveWindow(INative.Message config)
        {
            return config.Try<BrowserIdConfig>(parsedConfig => _browserManager.DragMoveInstance(parsedConfig, config.As<string>()));
        }
    }
}
