/*
 * Holds a fixed set of screen size, viewport size, anonymous client id, color depth, user agent
 * and language values, which the GoogleAnalytics tracker reads through IPlatformInfoProvider. All
 * values are set once in the constructor and exposed through get-only properties, so they never
 * change after construction.
 */
namespace garriTra.Client.Models.Track
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    using GoogleAnalytics;

    internal class PlatformInfoProvider : IPlatformInfoProvider
    {
        #region Constructors

        /// <summary>
        /// Every argument is stored exactly as given, null included; nothing is validated or
        /// replaced with a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PlatformInfoProvider(
            Size? screenResolution,
            Size? viewPortResolution,
            string anonymousClientId,
            int? screenColors,
            string userAgent,
            string userLanguage)
        {
            this.ScreenResolution = screenResolution;
            this.ViewPortResolution = viewPortResolution;
            this.AnonymousClientId = anonymousClientId;
            this.ScreenColors = screenColors;
            this.UserAgent = userAgent;
            this.UserLanguage = userLanguage;
        }

        #endregion

        #region Public Properties

        public Size? ScreenResolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        public Size? ViewPortResolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        public string AnonymousClientId { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        public int? ScreenColors { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        public string UserAgent { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        public string UserLanguage { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }

        #endregion

        #region  Interface Member Implementations

        #region Implementation of IPlatformInfoProvider

        /// <summary>
        /// Declared to satisfy the interface but never raised here, since both resolutions are
        /// fixed once the object is built.
        /// </summary>
        public event EventHandler ScreenResolutionChanged;

        public event EventHandler ViewPortResolutionChanged;

        /// <summary>
        /// Left empty: with no values to refresh, the provider does no work when a hit is about to
        /// be tracked.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OnTracking()
        {
        }

        #endregion

        #endregion
    }
}
