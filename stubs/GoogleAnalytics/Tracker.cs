// Stand-in for the Google Analytics SDK's Tracker, SimpleTracker, ServiceManager and
// IPlatformInfoProvider: a tracker adds its own fields (tracking id, client, user, page, screen,
// language, app, campaign and the custom values set on it) to each hit and hands it to its service
// manager. This service manager sends nothing anywhere: it keeps the hits it is given.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace GoogleAnalytics
{
    public interface IPlatformInfoProvider
    {
        event EventHandler ScreenResolutionChanged;

        event EventHandler ViewPortResolutionChanged;

        Size? ScreenResolution { get; }

        Size? ViewPortResolution { get; }

        string AnonymousClientId { get; }

        int? ScreenColors { get; }

        string UserAgent { get; }

        string UserLanguage { get; }

        void OnTracking();
    }

    public class ServiceManager
    {
        private readonly List<IDictionary<string, string>> _hits = new List<IDictionary<string, string>>();

        /// <summary>Whether hits would be posted (true) or sent in the query string.</summary>
        public bool PostData { get; set; } = true;

        /// <summary>The hits handed to this manager, oldest first.</summary>
        public IReadOnlyList<IDictionary<string, string>> Hits
        {
            get
            {
                lock (_hits)
                    return _hits.ToArray();
            }
        }

        public virtual void SendHit(IDictionary<string, string> parameters)
        {
            lock (_hits)
                _hits.Add(parameters);
        }
    }

    public class Tracker
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly ServiceManager _serviceManager;

        public Tracker(string propertyId, ServiceManager serviceManager)
        {
            PropertyId = propertyId;
            _serviceManager = serviceManager ?? throw new ArgumentNullException(nameof(serviceManager));
        }

        public string PropertyId { get; }

        public string ClientId { get; set; }

        public string UserId { get; set; }

        public string Page { get; set; }

        public string HostName { get; set; }

        public Size? ScreenResolution { get; set; }

        public int? ScreenColors { get; set; }

        public string UserAgentOverride { get; set; }

        public string Language { get; set; }

        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string CampaignSource { get; set; }

        public string CampaignMedium { get; set; }

        public string CampaignName { get; set; }

        public string DataSource { get; set; }

        /// <summary>Sets a value sent with every later hit; a null value removes it.</summary>
        public void Set(string key, string value)
        {
            if (value == null)
                _values.Remove(key);
            else
                _values[key] = value;
        }

        public string Get(string key) => _values.TryGetValue(key, out var value) ? value : null;

        public void Send(IDictionary<string, string> parameters)
        {
            var hit = new Dictionary<string, string> { ["v"] = "1", ["tid"] = PropertyId };
            Add(hit, "cid", ClientId);
            Add(hit, "uid", UserId);
            Add(hit, "dp", Page);
            Add(hit, "dh", HostName);
            if (ScreenResolution.HasValue)
                Add(hit, "sr", $"{ScreenResolution.Value.Width}x{ScreenResolution.Value.Height}");
            if (ScreenColors.HasValue)
                Add(hit, "sd", $"{ScreenColors.Value.ToString(CultureInfo.InvariantCulture)}-bits");
            Add(hit, "ua", UserAgentOverride);
            Add(hit, "ul", Language);
            Add(hit, "an", AppName);
            Add(hit, "av", AppVersion);
            Add(hit, "cs", CampaignSource);
            Add(hit, "cm", CampaignMedium);
            Add(hit, "cn", CampaignName);
            Add(hit, "ds", DataSource);
            foreach (var pair in _values)
                hit[pair.Key] = pair.Value;
            // The hit's own parameters win over the tracker's fields.
            foreach (var pair in parameters)
                hit[pair.Key] = pair.Value;
            _serviceManager.SendHit(hit);
        }

        private static void Add(IDictionary<string, string> hit, string key, string value)
        {
            if (value != null)
                hit[key] = value;
        }
    }

    public class SimpleTracker : Tracker
    {
        public SimpleTracker(string propertyId, ServiceManager serviceManager) : base(propertyId, serviceManager)
        {
        }
    }
}
