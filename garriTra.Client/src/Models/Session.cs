/*
 * Tracking payloads are small immutable value holders, and Tracker turns each tracking call into
 * one of them. Tracker serializes the payload to JSON and hands it to a TrackWindow with a kind
 * such as "event", "screen" or "timing". Every window operation is marshalled to the UI thread
 * through DispatcherHelper, so the window is only touched there. Open must create the window
 * before anything is delivered: a send that runs while the window is null is silently dropped.
 * Close only navigates the window away and keeps the reference, so later sends and Open calls
 * reuse it.
 */
using System;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Threading;
using garriTra.Client.Web;
using garriTra.Client.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Helpers;
using garriTra.Models.Report;
using garriTra.Models.Session;
using garriTra.Models.Store;
using garriTra.Models.User.Login;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Client.Models
{
    #region Track Data

    /// <summary>
    /// Immutable page payload; location and page are optional and stay null when omitted, so they
    /// are left out of the serialized JSON.
    /// </summary>
    public class PageTrackData
    {
        readonly string _page;
        readonly string _location;
        readonly string _title;

        public PageTrackData(string title, string location = null, string page = null)
        {
            _title = title;
            _location = location;
            _page = page;
        }
        
        public string Title
        {
            get { return _title; }
        }

        public string Location
        {
            get { return _location; }
        }

        public string Page
        {
            get { return _page; }
        }
    }

    public class EventTrackData
    {
        readonly string _eventCategory;
        readonly string _eventAction;
        readonly string _eventLabel;
        readonly int? _eventValue;
        

        /// <summary>
        /// The enum category is lowercased but the action keeps its enum casing, e.g.
        /// EventCategory.Search with EventAction.Click gives category "search" and action "Click".
        /// </summary>
        public EventTrackData(EventCategory eventCategory, EventAction eventAction, string eventLabel = null, int? eventValue = null)
        {
            _eventCategory = eventCategory.ToString().ToLower();
            _eventAction = eventAction.ToString();
            _eventLabel = eventLabel;
            _eventValue = eventValue;
        }
        
        /// <summary>
        /// String overload stores category and action verbatim with no case change, so callers
        /// choose the exact text that is sent.
        /// </summary>
        public EventTrackData(string eventCategory, string eventAction, string eventLabel = null, int? eventValue = null)
        {
            _eventCategory = eventCategory;
            _eventAction = eventAction;
            _eventLabel = eventLabel;
            _eventValue = eventValue;
        }
        
        public string EventCategory
        {
            get { return _eventCategory; }
        }

        public string EventAction
        {
            get { return _eventAction; }
        }

        public string EventLabel
        {
            get { return _eventLabel; }
        }

        public int? EventValue
        {
            get { return _eventValue; }
        }
    }

    public class SearchTrackData
    {
        readonly string _searchTerm;

        public SearchTrackData(string searchTerm)
        {
            _searchTerm = searchTerm;
        }

        public string SearchTerm
        {
            get { return _searchTerm; }
        }
    }

    public class SelectContentTrackData
    {
        readonly string _contentType;

        public SelectContentTrackData(string contentType)
        {
            _contentType = contentType;
        }

        public string ContentType
        {
            get { return _contentType; }
        }
    }

    /// <summary>
    /// Immutable checkout payload; value is an int amount paired with a currency and an optional
    /// coupon string.
    /// </summary>
    public class CheckoutTrackData
    {
        readonly int _value;
        readonly Currency _currency;
        readonly string _coupon;

        public CheckoutTrackData(int value, Currency currency, string coupon)
        {
            _value = value;
            _currency = currency;
            _coupon = coupon;
        }

        public int Value
        {
            get { return _value; }
        }

        public Currency Currency
        {
            get { return _currency; }
        }

        public string Coupon
        {
            get { return _coupon; }
        }
    }

    public class PurchaseTrackData
    {
        readonly string _transactionId;
        readonly int _value;
        readonly Currency _currency;
        readonly string _coupon;

        public PurchaseTrackData(string transactionId, int value, Currency currency, string coupon)
        {
            _transactionId = transactionId;
            _value = value;
            _currency = currency;
            _coupon = coupon;
        }

        public string TransactionId
        {
            get { return _transactionId; }
        }

        public int Value
        {
            get { return _value; }
        }

        public Currency Currency
        {
            get { return _currency; }
        }

        public string Coupon
        {
            get { return _coupon; }
        }
    }

    public class ScreenTrackData
    {
        readonly string _screenName;
        readonly string _appName;
        readonly string _appId;
        readonly string _appVersion;
        readonly string _appInstallerId;

        /// <summary>
        /// Only screenName is required; appName falls back to the literal default and the other
        /// fields stay null unless given.
        /// </summary>
        public ScreenTrackData(string screenName, string appName = "lorneRix Tools", string appId = null,
            string appVersion = null, string appInstallerId = null)
        {
            _screenName = screenName;
            _appName = appName;
            _appId = appId;
            _appVersion = appVersion;
            _appInstallerId = appInstallerId;
        }

        public string ScreenName
        {
            get { return _screenName; }
        }

        public string AppName
        {
            get { return _appName; }
        }

        public string AppId
        {
            get { return _appId; }
        }

        public string AppVersion
        {
            get { return _appVersion; }
        }

        public string AppInstallerId
        {
            get { return _appInstallerId; }
        }
    }

    public class TimingTrackData
    {
        readonly string _timingCategory;
        readonly string _timingVar;
        readonly int _timingValue;
        readonly string _timingLabel;
        
        public TimingTrackData(string timingCategory, string timingVar, int timingValue, string timingLabel = null)
        {
            _timingCategory = timingCategory;
            _timingVar = timingVar;
            _timingValue = timingValue;
            _timingLabel = timingLabel;
        }

        public string TimingCategory
        {
            get { return _timingCategory; }
        }

        public string TimingVar
        {
            get { return _timingVar; }
        }

        public int TimingValue
        {
            get { return _timingValue; }
        }

        public string TimingLabel
        {
            get { return _timingLabel; }
        }
    }

    public class SocialTrackData
    {
        readonly string _socialNetwork;
        readonly string _socialAction;
        readonly string _socialTarget;
        
        /// <summary>
        /// Network name is sent as its enum text unchanged while the action is lowercased, the
        /// reverse of EventTrackData's enum constructor.
        /// </summary>
        public SocialTrackData(AccountType socialNetwork, SocialAction socialAction, string socialTarget)
        {
            _socialNetwork = socialNetwork.ToString();
            _socialAction = socialAction.ToString().ToLower();
            _socialTarget = socialTarget;
        }

        public string SocialNetwork
        {
            get { return _socialNetwork; }
        }

        public string SocialAction
        {
            get { return _socialAction; }
        }

        public string SocialTarget
        {
            get { return _socialTarget; }
        }
    }

    public class ExceptionTrackData
    {
        readonly string _exDescription;
        readonly bool? _exFatal;

        /// <summary>
        /// Both fields are optional; a null flag is dropped from the JSON, so the payload can carry
        /// only a description.
        /// </summary>
        public ExceptionTrackData(string exDescription = null, bool? exFatal = null)
        {
            _exDescription = exDescription;
            _exFatal = exFatal;
        }

        public string ExDescription
        {
            get { return _exDescription; }
        }

        public bool? ExFatal
        {
            get { return _exFatal; }
        }
    }
    
    #endregion

    /// <summary>
    /// Implements ITracker by building a payload per call and forwarding it to the tracking window;
    /// checkout and purchase calls send nothing.
    /// </summary>
    class Tracker : ITracker
    {
        readonly Application _application;
        /// <summary>
        /// Created lazily by Open and read or written only inside UI-thread dispatcher lambdas.
        /// </summary>
        TrackWindow _trackWindow;

        public Tracker(Application application)
        {
            _application = application;
        }

        public void TrackEvent(EventCategory eventCategory, EventAction eventAction, string eventLabel = null, int? eventValue = null)
        {
            var data = new EventTrackData(eventCategory, eventAction, eventLabel, eventValue);
            SendData("event", data);
        }

        /// <summary>
        /// appVersion defaults to a fixed literal that is passed through unchanged, while
        /// appInstallerId is derived from the host application when not supplied.
        /// </summary>
        public void TrackScreen(string screenName, string appName = "lorneRix Tools",
            string appId = null, string appVersion = "3.4.4", string appInstallerId = null)
        {
            // An explicit installer id wins; only null is replaced by the version read from the
            // PowerPoint application, turned into a string.
            appInstallerId = appInstallerId ?? VersionHelper.GetVersion(_application).ToString();
            var data = new ScreenTrackData(screenName, appName, appId, appVersion, appInstallerId);
            SendData("screen", data);
        }

        public void TrackSocial(AccountType socialNetwork, SocialAction socialAction, string socialTarget = "")
        {
            var data = new SocialTrackData(socialNetwork, socialAction, socialTarget);
            SendData("social", data);
        }

        public void TrackException(string exDescription = null, bool? exFatal = null)
        {
            var data = new ExceptionTrackData(exDescription, exFatal);
            SendData("exception", data);
        }

        public void TrackCheckout(int value, Currency currency, string coupon)
        {
        }

        public void TrackPurchase(string transactionId, int value, Currency currency, string coupon)
        {
        }

        /// <summary>
        /// Searches are reported as an ordinary event, so the term travels as the label with
        /// category "search" and action "Click" rather than as a SearchTrackData payload.
        /// </summary>
        public void TrackSearch(string searchTerm)
        {
            TrackEvent(EventCategory.Search, EventAction.Click, searchTerm);
        }

        public void TrackTiming(string timingCategory, string timingVar, int timingValue, string timingLabel = null)
        {
            var data = new TimingTrackData(timingCategory, timingVar, timingValue, timingLabel);
            SendData("timing", data);
        }

        public void TrackEvent(string eventCategory, string eventAction, string eventLabel = null, int? eventValue = null)
        {
            var data = new EventTrackData(eventCategory, eventAction, eventLabel, eventValue);
            SendData("event", data);
        }

        /// <summary>
        /// Queues the work on the UI thread; a call from that thread runs at once, other threads
        /// return before the window exists.
        /// </summary>
        public void Open(Web.Session session)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Only the first Open creates and shows the window; later calls reuse it and just
                // navigate it to a fresh session page.
                if (_trackWindow == null)
                {
                    _trackWindow = new TrackWindow();
                    _trackWindow.Show();
                }
                
                // Builds the relative page, e.g. culture "de-DE" gives
                // "session.jsf?culture=de-DE", then appends the stored installation parameters
                // as-is when the setting is non-empty, before the API base URL is joined on.
                var page = "session.jsf?culture=" + CultureInfoHelper.GetCultureInfo().Name;
                if (!string.IsNullOrEmpty(Client.Properties.Settings.Default.InstallationParameters))
                    page += "&parameters=" + Client.Properties.Settings.Default.InstallationParameters;
            
                _trackWindow.Navigate(Web.Session.BuildFullUrl(session.ApiUrl, page));
            });
        }

        /// <summary>
        /// Navigates to the exit page but keeps the window reference, so Track calls still reach
        /// the window and a later Open reuses it instead of creating a new one.
        /// </summary>
        public void Close()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                _trackWindow?.Navigate("exit.jsf");
            });
        }

        /// <summary>
        /// Every public track method funnels here; the first argument is fixed to "track" and the
        /// payload kind travels as the second.
        /// </summary>
        void SendData(string eventAction, object data)
        {
            SendData("track", eventAction, data);
        }
        
        /// <summary>
        /// Within this class the first argument is always "track" from the overload above and the
        /// second is the payload kind, despite the parameter names.
        /// </summary>
        void SendData(string eventAction, string eventType, object data)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                try
                {
                    // Skipped when Open has not yet created the window; any exception from
                    // serialization or the window is swallowed so a tracking failure never reaches
                    // the caller or the dispatcher.
                    _trackWindow?.Track(eventAction, eventType, DataAsJson(data));
                }
                catch (Exception)
                {
                }
            });
        }
        
        /// <summary>
        /// Serializes the payload with the settings returned by JsonSerializerCamelCaseSettings,
        /// after changing their null handling.
        /// </summary>
        static string DataAsJson(object data)
        {
            var settings = data.JsonSerializerCamelCaseSettings();
            // Nulls are omitted instead of sent, e.g. ExceptionTrackData with a description and no
            // fatal flag produces JSON with no ExFatal entry at all.
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(data, settings);
        }
    }
}
