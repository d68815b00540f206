// Stand-in for CefSharp (CefSharp.Core): a browser's host side and its request context.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    /// <summary>The host side of a browser.</summary>
    public class BrowserHost
    {
        public BrowserHost(IRequestContext requestContext)
        {
            RequestContext = requestContext ?? throw new ArgumentNullException(nameof(requestContext));
        }

        /// <summary>The context whose preferences (proxy, ...) the browser's requests use.</summary>
        public IRequestContext RequestContext { get; }
    }

    /// <summary>The preferences a browser's requests are made with.</summary>
    public interface IRequestContext
    {
        /// <summary>
        /// Sets a preference; returns false with an error text when it cannot be set.
        /// </summary>
        bool SetPreference(string name, object value, out string error);
    }

    /// <summary>A request context keeping its preferences by name.</summary>
    public class RequestContext : IRequestContext
    {
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();

        public bool SetPreference(string name, object value, out string error)
        {
            if (string.IsNullOrEmpty(name))
            {
                error = "A preference name is required.";
                return false;
            }
            lock (_preferences)
            {
                _preferences[name] = value;
            }
            error = null;
            return true;
        }

        /// <summary>The value last set for a preference; null when none was.</summary>
        public object GetPreference(string name)
        {
            lock (_preferences)
            {
                return _preferences.TryGetValue(name, out var value) ? value : null;
            }
        }
    }
}
