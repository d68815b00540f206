/*
 * Reports app usage to Google Analytics through one SimpleTracker, which the constructor
 * configures with screen, language, user agent, app and campaign data. Each Track method builds a
 * single hit with HitBuilder and sends it through that tracker. The explicit ITracker members
 * convert nullable or typed arguments before calling the public methods. SetUser stores the user
 * id and two custom dimension values on the tracker, and checkout and purchase calls send nothing.
 */
using GoogleAnalytics;
using garriTra.Client.Core.Models;
using garriTra.Models.Report;
using garriTra.Models.Session;
using garriTra.Models.Store;
using garriTra.Models.User.Login;
using System;
using System.Drawing;
using System.Windows.Forms;
using CultureInfoHelper = garriTra.Helpers.ApplicationHelper.CultureInfoHelper;

namespace garriTra.Client.Models.Track
{
    internal class GoogleAnalyticsTracker : ITracker
    {
        private readonly SimpleTracker _simpleTracker;
        

        public GoogleAnalyticsTracker(string hostName, string trackingId)
        {
            // Only the primary screen's size and colour depth are reported, even when several
            // monitors are attached.
            var bounds = Screen.PrimaryScreen.Bounds;
            var screenResolution = new Size(bounds.Width, bounds.Height);
            var colorBitsPerPixel = Screen.PrimaryScreen.BitsPerPixel;
            var clientAgent = GetUserAgent();
            var languageName = CultureInfoHelper.GetCultureInfo().Name;
            var serviceManager = new ServiceManager { PostData = false };
            
            // The page starts at the root, and TrackPage updates it to the last page that was
            // sent.
            _simpleTracker = new SimpleTracker(trackingId, serviceManager)
            {
                ClientId = TrackManager.Instance.ClientId,
                ScreenResolution = screenResolution,
                ScreenColors = colorBitsPerPixel,
                UserAgentOverride = clientAgent,
                Language = languageName,
                HostName = hostName,
                Page = "/",
                AppName = "lorneRix Tools", AppVersion = "6.2.1.1",

                CampaignSource = TrackManager.Instance.CampaignSource,
                CampaignMedium = TrackManager.Instance.CampaignMedium,
                CampaignName = TrackManager.Instance.CampaignName,
                DataSource = "app/win"
            };
        }

        public SimpleTracker Tracker => _simpleTracker;

        public void TrackPage(string path)
        {
            // A null path sends no hit and only resets the current page to the root.
            if (path == null)
            {
                Tracker.Page = "/";
                return;
            }

            // A leading slash is added when missing, so "home" is sent as "/home".
            if (!path.StartsWith("/"))
            {
                path = "/" + path;
            }
            var view = HitBuilder.CreatePageView(path).Build();
            Tracker.Send(view);
            Tracker.Page = path;
        }

        public void TrackEvent(EventCategory eventCategory, string eventAction, string eventLabel = null, long eventValue = 0)
        {
            // Category and action are lower-cased, so category Search with action Search is sent
            // as "search" and "search". The label is sent unchanged, and a null action stays null.
            var eventHitBuilder = HitBuilder.CreateCustomEvent(eventCategory.ToString().ToLower(), eventAction?.ToLower(), eventLabel, eventValue);

            var evt = eventHitBuilder.Build();
            Tracker.Send(evt);
        }

        public void TrackEvent(EventCategory eventCategory, EventAction eventAction, string eventLabel = null, long eventValue = 0)
        {
            // Passes the enum's name, which the string overload then lower-cases.
            TrackEvent(eventCategory, eventAction.ToString(), eventLabel, eventValue);
        }

        public void TrackScreen(string screenName)
        {
            var appViewHitBuilder = HitBuilder.CreateScreenView(screenName);
            var appView = appViewHitBuilder.Build();
            Tracker.Send(appView);
        }

        public void TrackSocial(string network, SocialAction socialAction, string socialTarget = "")
        {
            var socialInteractionHitBuilder = HitBuilder.CreateSocialInteraction(network, socialAction.ToString(), socialTarget);
            var socialInteraction = socialInteractionHitBuilder.Build();
            Tracker.Send(socialInteraction);
        }

        public void TrackException(string exDescription = null, bool exFatal = false)
        {
            var exceptionHitBuilder = HitBuilder.CreateException(exDescription, exFatal);
            var exception = exceptionHitBuilder.Build();
            Tracker.Send(exception);
        }

        public void TrackSearch(string searchTerm)
        {
            // A search is sent as a Search event, with the term as the label and a value of 0.
            TrackEvent(garriTra.Models.Report.EventCategory.Search, garriTra.Models.Report.EventAction.Search, searchTerm);
        }

        public void TrackTiming(string timingCategory, string timingVar, int timingValue, string timingLabel = null)
        {
            // The value is read as milliseconds, so 1500 is sent as a timing of 1.5 seconds.
            var hit = HitBuilder.CreateTiming(timingCategory, timingVar, TimeSpan.FromMilliseconds(timingValue), timingLabel).Build();
            Tracker.Send(hit);
        }

        void ITracker.TrackEvent(EventCategory eventCategory, EventAction eventAction, string eventLabel, int? eventValue)
        {
            // A null value is sent as 0.
            TrackEvent(eventCategory, eventAction, eventLabel, eventValue ?? 0);
        }

        /// <summary>
        /// The app's name and version are the tracker's own, set when it was made; the screen view
        /// carries the screen's name.
        /// </summary>
        void ITracker.TrackScreen(string screenName, string appName, string appId, string appVersion, string appInstallerId)
        {
            TrackScreen(screenName);
        }

        void ITracker.TrackSocial(AccountType socialNetwork, SocialAction socialAction, string socialTarget)
        {
            // The network is sent as the account type's enum name.
            TrackSocial(socialNetwork.ToString(), socialAction, socialTarget);
        }

        void ITracker.TrackException(string exDescription, bool? exFatal)
        {
            // A null fatal flag counts as not fatal.
            TrackException(exDescription, exFatal ?? false);
        }

        /// <summary>
        /// Checkouts and purchases are not reported by this tracker.
        /// </summary>
        void ITracker.TrackCheckout(int value, Currency currency, string coupon)
        {
        }

        void ITracker.TrackPurchase(string transactionId, int value, Currency currency, string coupon)
        {
        }

        private static string GetUserAgent()
        {
            var osVersion = Environment.OSVersion.Version;
            // Keeps only the major and minor numbers, so OS version 6.1 gives "Windows NT 6.1".
            var osMajorMinor = string.Format("{0}.{1}", osVersion.Major, osVersion.Minor);
            var osTokens = string.Format("Windows NT {0}", osMajorMinor);
            // Pointer size separates 64-bit processes from 32-bit ones, so a 32-bit process on
            // 64-bit Windows still reports "Win32; x86".
            var arch = IntPtr.Size == 8 ? "Win64; x64" : "Win32; x86";
            return $"lorneRix Tools/6.2.1.1 ({osTokens}; {arch}; )";
        }

        internal void SetUser(IUser user)
        {
            // A null user clears the user id and passes null for both dimensions.
            Tracker.UserId = user?.Id;
            SetUserProperty(1, user?.Account?.Id);
            SetUserProperty(2, user?.Subscriptions?.CurrentId);
        }

        private void SetUserProperty(int kind, string value)
        {
            // Kind 1 becomes key "cd1", which holds the account id, and kind 2 becomes "cd2",
            // which holds the current subscription id.
            Tracker.Set($"cd{kind}", value);
        }
    }
}
