// Stand-in for CefSharp.Wpf: the settings CEF is initialised with.
using System.Collections.Generic;

namespace CefSharp.Wpf
{
    /// <summary>The settings CEF is initialised with.</summary>
    public class CefSettings
    {
        public string CachePath { get; set; }

        /// <summary>The program CEF starts for its render and GPU processes.</summary>
        public string BrowserSubprocessPath { get; set; }

        /// <summary>CEF's log file.</summary>
        public string LogFile { get; set; }

        public string UserAgent { get; set; }

        public bool PersistSessionCookies { get; set; }

        /// <summary>Command-line switches for CEF; an empty value adds a switch with no argument.</summary>
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();

        /// <summary>The switches for off-screen rendering, which the WPF control uses.</summary>
        public void SetOffScreenRenderingBestPerformanceArgs()
        {
            CefCommandLineArgs["disable-gpu"] = "1";
            CefCommandLineArgs["disable-gpu-compositing"] = "1";
            CefCommandLineArgs["enable-begin-frame-scheduling"] = "1";
            CefCommandLineArgs["disable-gpu-vsync"] = "1";
        }
    }
}
