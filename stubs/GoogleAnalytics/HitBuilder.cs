// Stand-in for the Google Analytics SDK's HitBuilder: builds the measurement parameters of one hit
// (page view, screen view, event, social interaction, exception, timing).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleAnalytics
{
    public class HitBuilder
    {
        private readonly Dictionary<string, string> _data = new Dictionary<string, string>();

        private HitBuilder(string hitType)
        {
            _data["t"] = hitType;
        }

        public static HitBuilder CreatePageView(string page) =>
            new HitBuilder("pageview").Set("dp", page);

        public static HitBuilder CreateScreenView(string screenName = null) =>
            new HitBuilder("screenview").Set("cd", screenName);

        public static HitBuilder CreateCustomEvent(string category, string action, string label = null, long value = 0) =>
            new HitBuilder("event").Set("ec", category).Set("ea", action).Set("el", label)
                .Set("ev", value.ToString(CultureInfo.InvariantCulture));

        public static HitBuilder CreateSocialInteraction(string network, string action, string target = null) =>
            new HitBuilder("social").Set("sn", network).Set("sa", action).Set("st", target);

        public static HitBuilder CreateException(string description, bool isFatal) =>
            new HitBuilder("exception").Set("exd", description).Set("exf", isFatal ? "1" : "0");

        public static HitBuilder CreateTiming(string category, string variable, TimeSpan? value, string label = null) =>
            new HitBuilder("timing").Set("utc", category).Set("utv", variable)
                .Set("utt", value.HasValue ? ((long)value.Value.TotalMilliseconds).ToString(CultureInfo.InvariantCulture) : null)
                .Set("utl", label);

        /// <summary>Sets a parameter; a null value leaves it out.</summary>
        public HitBuilder Set(string key, string value)
        {
            if (value == null)
                _data.Remove(key);
            else
                _data[key] = value;
            return this;
        }

        public IDictionary<string, string> Build() => new Dictionary<string, string>(_data);
    }
}
