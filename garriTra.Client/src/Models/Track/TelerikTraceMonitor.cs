/*
 * Reports feature usage, errors and durations to a GoogleAnalytics Tracker. Feature names are
 * split at dots into category and action. One-off counts and values go out as custom events.
 * TrackFeatureStart stores a running Stopwatch under the feature name in a concurrent dictionary,
 * and TrackFeatureEnd or TrackFeatureCancel later removes it and sends it as a timing hit, so a
 * feature must be started before it is ended for any timing to be sent.
 */
namespace garriTra.Client.Models.Track
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    using GoogleAnalytics;

    using Telerik.Windows.Controls;

    public class TelerikTraceMonitor : ITraceMonitor
    {
        #region Fields

        /// <summary>
        /// Keyed by the full feature string, with at most one running stopwatch per name, so
        /// overlapping starts of the same feature share a single entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, Stopwatch> _dictionary;

        private readonly Tracker _tracker;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TelerikTraceMonitor(Tracker tracker)
        {
            this._dictionary = new ConcurrentDictionary<string, Stopwatch>();
            this._tracker = tracker;
        }

        #endregion

        #region  Interface Member Implementations

        #region Implementation of ITraceMonitor

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackAtomicFeature(string feature) => this.SendCustomEvent(feature, 1, " event");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackError(string feature, Exception exception)
        {
            // The description joins the feature and Exception.ToString with a colon, so it carries
            // the exception type, message and stack trace.
            var measurement = HitBuilder.CreateException($"{feature}:{exception}", true).Build();
            this._tracker.Send(measurement);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackFeatureCancel(string feature)
        {
            // The cancel event is sent first, then any running timing is still sent, so a
            // cancelled feature reports both an event and a duration.
            this.SendCustomEvent(feature, 1, " event.Cancelled.");
            this.StopWatchEnd(feature);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackFeatureStart(string feature)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // If the feature is already running, TryAdd fails and the first stopwatch keeps timing
            // while this one is discarded.
            this._dictionary.TryAdd(feature, stopWatch);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackFeatureEnd(string feature) => this.StopWatchEnd(feature);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrackValue(string feature, long value) => this.SendCustomEvent(feature, value, " event");

        #endregion

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void StopWatchEnd(string feature)
        {
            // send stopWatch
            this.GetCategoryAndAction(feature, out var category, out var action);
            // Category and action are computed before this check, so a name without a dot throws
            // even when nothing was started; an unknown or already ended feature sends nothing.
            if (!this._dictionary.TryRemove(feature, out var stopWatch)) return;
            {
                stopWatch.Stop();

                var measurement = HitBuilder.CreateTiming(category, action, stopWatch.Elapsed).Build();
                this._tracker.Send(measurement);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SendCustomEvent(string feature, long value, string tail)
        {
            this.GetCategoryAndAction(feature, out var category, out var action);
            // For example, feature "Editor.Save" with tail " event" gives category "Editor",
            // action "Save event" and the full feature name as the label.
            var measurement = HitBuilder.CreateCustomEvent(category, action + tail, feature, value).Build();
            this._tracker.Send(measurement);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void GetCategoryAndAction(string feature, out string category, out string action)
        {
            // The name needs at least one dot: "Editor" alone leaves one element, so strings[1]
            // throws IndexOutOfRangeException; with "A.B.C" everything after B is ignored.
            var strings = feature.Split('.');

            category = strings[0];
            action = strings[1];
        }

        #endregion
    }
}
