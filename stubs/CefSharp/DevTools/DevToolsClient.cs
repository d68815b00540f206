// Stand-in for CefSharp (CefSharp.Core): the DevTools protocol client. Calls succeed and do nothing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.DevTools;
using CefSharp.DevTools.Emulation;
using CefSharp.DevTools.Network;

namespace CefSharp
{
    public static class DevToolsExtensions
    {
        /// <summary>A DevTools protocol client for the browser; dispose it after use.</summary>
        public static DevToolsClient GetDevToolsClient(this IWebBrowser browser)
        {
            if (browser == null)
            {
                throw new ArgumentNullException(nameof(browser));
            }
            return new DevToolsClient();
        }
    }
}

namespace CefSharp.DevTools
{
    /// <summary>A DevTools protocol client, by domain.</summary>
    public class DevToolsClient : IDisposable
    {
        public NetworkClient Network { get; } = new NetworkClient();

        public EmulationClient Emulation { get; } = new EmulationClient();

        public void Dispose()
        {
        }
    }
}

namespace CefSharp.DevTools.Network
{
    /// <summary>The Network domain.</summary>
    public class NetworkClient
    {
        public Task ClearBrowserCacheAsync() => Task.CompletedTask;
    }
}

namespace CefSharp.DevTools.Emulation
{
    /// <summary>A CSS media feature to emulate, such as prefers-color-scheme.</summary>
    public class MediaFeature
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>The Emulation domain.</summary>
    public class EmulationClient
    {
        public Task SetEmulatedMediaAsync(string media = null, IList<MediaFeature> features = null) => Task.CompletedTask;
    }
}
