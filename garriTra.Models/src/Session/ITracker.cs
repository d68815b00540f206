using garriTra.Models.Report;
using garriTra.Models.Store;
using garriTra.Models.User.Login;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Analytics reporting; optional arguments left null are simply not sent.
    /// </summary>
    public interface ITracker
    {
        void TrackEvent(EventCategory eventCategory, EventAction eventAction, string eventLabel = null,
            int? eventValue = null);

        /// <summary>
        /// An event whose action is free text (a notification's track kind, an error's operation...).
        /// </summary>
        void TrackEvent(EventCategory eventCategory, string eventAction, string eventLabel = null, long eventValue = 0);

        /// <summary>
        /// appName defaults to a fixed product name when not given.
        /// </summary>
        void TrackScreen(string screenName, string appName = "lorneRix Tools", string appId = null, string appVersion = null,
            string appInstallerId = null);

        /// <summary>
        /// socialTarget defaults to an empty string, not null.
        /// </summary>
        void TrackSocial(AccountType socialNetwork, SocialAction socialAction, string socialTarget = "");

        void TrackTiming(string timingCategory, string timingVar, int timingValue, string timingLabel = null);

        void TrackSearch(string searchTerm);

        /// <summary>
        /// A page view of path; null sends nothing and only resets the current page.
        /// </summary>
        void TrackPage(string path);

        /// <summary>
        /// value is an int amount in the given currency; coupon may be null.
        /// </summary>
        void TrackCheckout(int value, Currency currency, string coupon);
        void TrackPurchase(string transactionId, int value, Currency currency, string coupon);
        void TrackException(string exDescription = null, bool? exFatal = null);
    }
}
