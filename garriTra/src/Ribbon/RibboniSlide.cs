/*
 * Serves the PowerPoint add-in's custom ribbon. It builds the ribbon markup by merging plugin
 * markup into an embedded base file. It answers Office's ribbon callbacks from a culture-specific
 * resource dictionary. Generic "Extra" callbacks are routed to methods named after the control,
 * either on this class or on a plugin. Ribbon_Load stores the IRibbonUI, loads resources and
 * subscribes to Session events; those handlers update the account label key, menu content, images
 * and user model, then invalidate the affected control so Office asks the getters again. Office
 * calls GetCustomUI before Ribbon_Load, which matters because GetCustomUI sets the application
 * that the default culture reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Office.Core;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office;
using DocumentFormat.OpenXml.Office.CustomUI;
using DocumentFormat.OpenXml.Office2010;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using garriTra.Client.Models;
using garriTra.Client.Web.Session;
using garriTra.Controls;
using garriTra.Controls.Controls;
using garriTra.Controls.Views;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComObjectHelper;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.RibbonHelper;
using garriTra.Helpers.WindowHelper;
using garriTra.Logger;
using garriTra.Models.Plugin;
using garriTra.Models.Store;
using garriTra.Models.Topic.Bulletin;
using garriTra.Models.Topic.Event;
using garriTra.Models.Updates;
using garriTra.Models.User;
using garriTra.PluginsManager;
using garriTra.Properties;
using garriTra.ViewModels;
using garriTra.Windows;
using garriTra.Core.Product;
using GalaSoft.MvvmLight.Threading;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorMatrix = System.Drawing.Imaging.ColorMatrix;
using ColorMatrixFlag = System.Drawing.Imaging.ColorMatrixFlag;
using Control = System.Windows.Controls.Control;
using ImageAttributes = System.Drawing.Imaging.ImageAttributes;
using Point = System.Windows.Point;
using Size = System.Drawing.Size;
using Tab = DocumentFormat.OpenXml.Office.CustomUI.Tab;
using Group = DocumentFormat.OpenXml.Office.CustomUI.Group;
using CustomUI = DocumentFormat.OpenXml.Office.CustomUI.CustomUI;
using Image = System.Windows.Controls.Image;
using Size2010 = DocumentFormat.OpenXml.Office2010.CustomUI.Size;
using Tab2010 = DocumentFormat.OpenXml.Office2010.CustomUI.Tab;
using Group2010 = DocumentFormat.OpenXml.Office2010.CustomUI.Group;
using CustomUI2010 = DocumentFormat.OpenXml.Office2010.CustomUI.CustomUI;

namespace garriTra.Ribbon
{
    /// <summary>
    /// COM-visible because Office calls the callbacks named in the ribbon markup by name through
    /// COM on this object, so the public methods here are those callbacks and their names must
    /// match the markup.
    /// </summary>
    [ComVisible(true)]
    public class RibboniSlide : IRibbonExtensibility
    {
        #region Fields

        private const string RibbonButtonAboutControlId = "RibbonButtonAbout";
        /// <summary>
        /// Replaces the default About image once set, for example with the update-hint version;
        /// while null, the getter falls back to the resource bitmap.
        /// </summary>
        private Bitmap _ribbonButtonAboutImage;
        private readonly Bitmap _defaultRibbonButtonAboutImage = Resources.RibbonButtonAbout_Image;
        private const string RibbonMenuAccoutControlId = "RibbonMenuAccount";
        private const string DefaultRibbonMenuAccoutImageKey = "RibbonMenuAccount_Image";
        private const string DefaultRibbonMenuAccoutLabelKey = "RibbonMenuAccount_Label";
        private const string RibbonButtonExpirationControlId = "RibbonButtonExpiration";
        /// <summary>
        /// Holds either a resource key such as "Status_Busy" or a raw user name; the label getter
        /// looks it up in the resources and shows the key itself when nothing matches.
        /// </summary>
        private string _ribbonMenuAccountLabelKey = DefaultRibbonMenuAccoutLabelKey;
        /// <summary>
        /// Dynamic menu XML handed to Office by RibbonMenuAccount_GetContent; it stays null until a
        /// status change fills it.
        /// </summary>
        private string _ribbonMenuAccountContent;
        private Bitmap _ribbonMenuAccountImage;
        private const string SimplifiedChineseCultureName = "zh-Hans";
        private const string TraditionalChineseCultureName = "zh-Hant";
        private const string EnglishCultureName = "en-US";
        private const string RibbonButtonUpgradeControlId = "RibbonButtonUpgrade";
        private UserModel _userModel;

        private const string RibbonFilePrefixName = "garriTra.Ribbon.";
        private const string Ribbon07FileName = "Ribbon.07.xml";
        private const string Ribbon10FileName = "Ribbon.10.xml";

        private Microsoft.Office.Interop.PowerPoint.Application _application;
        /// <summary>
        /// Culture-specific resource dictionary filled by RefreshUi; every label, tip and image
        /// getter looks its key up here.
        /// </summary>
        private Dictionary<string, object> _resources;
        private IRibbonUI _ribbon;
        private Session _session;
        /// <summary>
        /// Menu button fragments for the account menu. Their onAction is OnActionExtra and they
        /// carry no tag, so a click dispatches to this class's "&lt;id&gt;_OnAction" method, and
        /// labels come from resource keys like "RibbonButtonLogin_Label".
        /// </summary>
        private static readonly string RibbonButtonVersionTooLowXml = "<button id = \"RibbonButtonVersionTooLow\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        /// <summary>
        /// Unlike the other fragments, its label uses the dedicated RibbonButtonExpiration_GetLabel
        /// callback, so the text reflects the user's pro status instead of a fixed resource.
        /// </summary>
        private static readonly string RibbonButtonExpirationXml = "<button id = \"RibbonButtonExpiration\" getLabel=\"RibbonButtonExpiration_GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        private static readonly string RibbonButtonConnectXml = "<button id=\"RibbonButtonConnect\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        private static readonly string RibbonButtonLoginXml = "<button id=\"RibbonButtonLogin\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        private static readonly string RibbonButtonLogoutXml = "<button id=\"RibbonButtonLogout\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        private static readonly string RibbonButtonEditProfileXml = "<button id = \"RibbonButtonEditProfile\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\"/>";
        private static readonly string RibbonButtonStoreXml = "<button id=\"RibbonButtonStore\" getLabel=\"GetLabel\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getImage=\"GetImage\" onAction=\"OnActionExtra\" />";
        /// <summary>
        /// Keeps one browser window per URL model so a repeated open request reuses the window
        /// instead of stacking new ones.
        /// </summary>
        private readonly Dictionary<BrowserUrlModel, WebBrowserWindow> _webBrowserWindows = new Dictionary<BrowserUrlModel, WebBrowserWindow>();
        /// <summary>
        /// Static lock shared by InvalidateControl and Ribbon_Load, so a control is never
        /// invalidated while _ribbon is being assigned.
        /// </summary>
        private static readonly object LockInvalidateControl = new object();

        #endregion

        #region Implementation of IRibbonButtonAbout

        public void RibbonButtonAbout_OnAction(IRibbonControl control)
        {
            ShowAboutWindow();
        }

        public Bitmap RibbonButtonAbout_GetImage(IRibbonControl control)
        {
            // The default bitmap covers the time before any replacement image is set.
            return _ribbonButtonAboutImage ?? _defaultRibbonButtonAboutImage;
        }

        private void ChangeRibbonButtonAboutImage(string bitmapKey)
        {
            // An unknown key yields null, which makes the getter fall back to the default About
            // image.
            ChangeRibbonButtonAboutImage(GetResourceByKey(bitmapKey) as Bitmap);
        }

        private void ChangeRibbonButtonAboutImage(Bitmap bitmap)
        {
            _ribbonButtonAboutImage = bitmap;
            // Invalidation makes Office call RibbonButtonAbout_GetImage again, which is how the
            // new bitmap reaches the ribbon.
            InvalidateControl(RibbonButtonAboutControlId);
        }

        private void ShowAboutWindow()
        {
            PluginsFactory.Instance.ShowWindow(this, new WindowEventArgs(typeof(AboutWindow), typeof(AboutViewModel), true));
        }
        #endregion

        #region Implementation of RibbonMenuAccount

        public Bitmap RibbonMenuAccount_GetImage(IRibbonControl control)
        {
            // Null until the first image change, because nothing assigns the default image at
            // construction.
            return _ribbonMenuAccountImage;
        }

        private void ChangeRibbonMenuAccountImage(string bitmapKey)
        {
            // The key is resolved against the current culture's resources; a missing key stores
            // null and so clears the image.
            ChangeRibbonMenuAccountImage(GetResourceByKey(bitmapKey) as Bitmap);
        }

        private void ChangeRibbonMenuAccountImage(Bitmap bitmap)
        {
            _ribbonMenuAccountImage = bitmap;
            // The account image, label and content all belong to the same menu control, so one
            // invalidation refreshes all three.
            InvalidateControl(RibbonMenuAccoutControlId);
        }

        private void ResetRibbonMenuAccountImage()
        {
            ChangeRibbonMenuAccountImage(DefaultRibbonMenuAccoutImageKey);
        }

        public string RibbonMenuAccount_GetLabel(IRibbonControl control)
        {
            // A user name is not a resource key, so the lookup misses and the name itself is
            // shown; a status key like "Status_Offline" resolves to its localized text.
            return (GetResourceByKey(_ribbonMenuAccountLabelKey) as string) ?? _ribbonMenuAccountLabelKey;
        }

        private void UpdateMenuAccountLabel(string lableKey = null)
        {
            // Precedence is explicit key, then the current user's name, then the default label
            // key; for example, a null key with no user signed in gives "RibbonMenuAccount_Label".
            _ribbonMenuAccountLabelKey = !string.IsNullOrWhiteSpace(lableKey) ? lableKey : _userModel?.Name ?? DefaultRibbonMenuAccoutLabelKey;
            InvalidateControl(RibbonMenuAccoutControlId);
        }

        public string RibbonMenuAccount_GetContent(IRibbonControl control)
        {
            return _ribbonMenuAccountContent;
        }

        private void ChangeRibbonMenuAccountContent(string contentXml)
        {
            // Dynamic menu content must be a menu element in the customUI namespace, so fragments
            // are wrapped here; an empty fragment yields an empty menu.
            _ribbonMenuAccountContent = $"<menu xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">{contentXml}</menu>";
            InvalidateControl(RibbonMenuAccoutControlId);
        }
        #endregion

        #region Implementation of RibbonButtonExpiration

        public string RibbonButtonExpiration_GetLabel(IRibbonControl control)
        {
            // Reads the field once into a local so the checks and formatting all see the same user
            // even if the field is replaced meanwhile.
            UserModel user = _userModel;
            string expirationLabel = Resources.RibbonButtonUpgrade_Label;
            if (user == null)
            {
                return expirationLabel;
            }
            // Only Expired and Owned get a date-bearing label; any other status keeps the upgrade
            // label from above.
            switch (user.ProStatus)
            {
                case ProductOwnedStatus.Expired:
                    expirationLabel = string.Format(Resources.RibbonButtonExpiredString, user.ProExpiration);
                    break;
                case ProductOwnedStatus.Owned:
                    expirationLabel = string.Format(Resources.RibbonButtonValidString, user.ProExpiration);
                    break;
            }
            return expirationLabel;
        }

        public void UpdateExpirationState()
        {
            // Only invalidates; the label is recomputed by RibbonButtonExpiration_GetLabel when
            // Office asks for it.
            InvalidateControl(RibbonButtonExpirationControlId);
        }
        #endregion

        #region RibbonMenuAccount Controls

        #region RibbonButtonExpiration

        public void RibbonButtonExpiration_OnAction(IRibbonControl control)
        {
            _session.UpgradePremium();
        }

        #endregion

        #region RibbonButtonConnect

        public void RibbonButtonConnect_OnAction(IRibbonControl control)
        {
            _session.Restart();
        }
        #endregion

        #region RibbonButtonLogin

        public void RibbonButtonLogin_OnAction(IRibbonControl control)
        {
            _session.Login();
        }

        #endregion

        #region RibbonButtonLogout

        /// <summary>
        /// async void because a ribbon callback cannot be awaited by Office; the status change that
        /// follows logout comes back through Session_StatusChanged.
        /// </summary>
        public async void RibbonButtonLogout_OnAction(IRibbonControl control)
        {
            await _session.Logout();
        }

        #endregion

        #region RibbonButtonEditProfile

        public void RibbonButtonEditProfile_OnAction(IRibbonControl control)
        {
            _session.EditUserInfo();
        }
        #endregion

        #region RibbonButtonVersionTooLow

        public void RibbonButtonVersionTooLow_OnAction(IRibbonControl control)
        {
            ShowAboutWindow();
        }
        #endregion

        /// <summary>
        /// Each ShowOnly/ShowNone helper replaces the whole menu content, so the account menu shows
        /// exactly the buttons passed here and nothing left from the previous status.
        /// </summary>
        private void ShowOnlyRibbonButtonConnect()
        {
            ChangeRibbonMenuAccountContent(RibbonButtonConnectXml);
        }

        private void ShowOnlyRibbonButtonLogin()
        {
            ChangeRibbonMenuAccountContent(RibbonButtonLoginXml);
        }

        private void ShowOnlyRibbonButtonLogout()
        {
            // The signed-in menu shows four buttons in this order: expiration, edit profile,
            // store, logout.
            ChangeRibbonMenuAccountContent(RibbonButtonExpirationXml + RibbonButtonEditProfileXml + RibbonButtonStoreXml + RibbonButtonLogoutXml);
        }

        private void ShowNoneRibbonButton()
        {
            ChangeRibbonMenuAccountContent("");
        }

        private void ShowOnlyRibbonButtonVersionTooLow()
        {
            ChangeRibbonMenuAccountContent(RibbonButtonVersionTooLowXml);
        }
        #endregion

        #region Browser

        private void Session_OpenBrowser(object sender, EventArgs<BrowserUrlModel> e)
        {
            // CheckBeginInvokeOnUI runs the body directly when already on the UI thread and queues
            // it otherwise, because the window must be created on the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                BrowserUrlModel urlModel = e.Value;
                string uri = urlModel.Url;
                Dictionary<string, string> headers = urlModel.Headers;

                WebBrowserWindow webBrowserWindow;
                // Reuses a window only while it is still loaded; an entry whose window was closed
                // is replaced by a fresh window under the same key.
                if (_webBrowserWindows.ContainsKey(urlModel))
                {
                    if (_webBrowserWindows[urlModel]?.IsLoaded ?? false)
                    {
                        webBrowserWindow = _webBrowserWindows[urlModel];
                    }
                    else
                    {
                        webBrowserWindow = (WebBrowserWindow) MetroWindowsHelper.CreateWindow(_application, typeof(WebBrowserWindow), true);
                        _webBrowserWindows[urlModel] = webBrowserWindow;
                    }
                }
                else
                {
                    webBrowserWindow = (WebBrowserWindow) MetroWindowsHelper.CreateWindow(_application, typeof(WebBrowserWindow), true);
                    _webBrowserWindows.Add(urlModel, webBrowserWindow);
                }

                // Navigation happens on every request, so an existing window is pointed at the new
                // URL and headers before it is shown again.
                webBrowserWindow.NavigateUrl(uri, headers);
                webBrowserWindow.Show();
            });
        }

        private void Session_CloseBrowser(object sender, EventArgs<BrowserUrlModel> e)
        {
            // Matches by Type alone, so every window opened for that type is closed; ToList takes
            // a snapshot so the queued removals do not change the sequence being enumerated.
            var windows = _webBrowserWindows.Where(pair => pair.Key.Type == e.Value.Type).ToList();
            foreach (var window in windows)
            {
                // Each close and dictionary removal is queued to the UI thread, where the windows
                // live.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    window.Value.Close();
                    _webBrowserWindows.Remove(window.Key);
                });
            }
        }
        #endregion

        /// <summary>
        /// Every targeted refresh goes through here; Office then re-queries the getters of that
        /// control id.
        /// </summary>
        private void InvalidateControl(string controlId)
        {
            lock (LockInvalidateControl)
            {
                try
                {
                    // Before Ribbon_Load assigns _ribbon, this call throws and the exception is
                    // swallowed, so invalidation requests made that early have no effect.
                    _ribbon.InvalidateControl(controlId);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        #region MyRegion

        private CultureInfo DefaultCultureInfo
        {
            get
            {
                // Maps Office's UI language ID: 1028 gives zh-Hant, 2052 gives zh-Hans, and any
                // other value falls back to en-US.
                switch (_application.LanguageSettings[MsoAppLanguageID.msoLanguageIDUI])
                {
                    case 1028:
                        return new CultureInfo(TraditionalChineseCultureName);
                    case 2052:
                        return new CultureInfo(SimplifiedChineseCultureName);
                    default:
                        return new CultureInfo(EnglishCultureName);
                }
            }
        }

        private CultureInfo OfficeCultureInfo
        {
            get
            {
                // The saved setting overrides Office's UI language; an empty or whitespace value
                // means "follow Office".
                string language = Settings.Default.Language;
                if (string.IsNullOrWhiteSpace(language))
                {
                    return DefaultCultureInfo;
                }
                CultureInfo cultureInfo = new CultureInfo(language);
                return cultureInfo;
            }
            set
            {
                // Stores the culture name and saves it at once, so the choice survives a restart.
                Settings.Default.Language = value.Name;
                Settings.Default.Save();
            }
        }

        #endregion

        #region MyRegion

        public void RibbonButtonLanguageAuto_OnAction(IRibbonControl control)
        {
            // InvariantCulture has an empty Name, so this stores an empty setting; the getter then
            // treats it as unset and returns the Office-derived DefaultCultureInfo.
            ChangeLanguage(CultureInfo.InvariantCulture);
        }

        public void RibbonButtonLanguageHans_OnAction(IRibbonControl control)
        {
            ChangeLanguage(new CultureInfo(SimplifiedChineseCultureName));
        }

        public void RibbonButtonLanguageHant_OnAction(IRibbonControl control)
        {
            ChangeLanguage(new CultureInfo(TraditionalChineseCultureName));
        }

        public void RibbonButtonLanguageEn_OnAction(IRibbonControl control)
        {
            ChangeLanguage(new CultureInfo(EnglishCultureName));
        }


        private void RefreshLanguage()
        {
            RefreshUi(OfficeCultureInfo);
        }

        private void ChangeLanguage(CultureInfo cultureInfo)
        {
            // The culture is read back through the getter rather than used directly, so the "Auto"
            // choice resolves to the Office language instead of the invariant culture.
            OfficeCultureInfo = cultureInfo;
            RefreshUi(OfficeCultureInfo);
        }

        private void RefreshUi(CultureInfo cultureInfo)
        {
            // Sets the default culture for threads created afterwards, so background work formats
            // and localizes like the ribbon.
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            // Replaces the whole dictionary that every getter reads; resources are obtained
            // through the plugin factory for the given culture.
            _resources = PluginsFactory.Instance.GetResources(cultureInfo);

            // Invalidates every control at once so all labels, tips and images are fetched again
            // in the new language.
            _ribbon.Invalidate();
        }

        #endregion

        private void StartLoadingAnimation()
        {
            // Passes the resource key pattern, a frame count of 8 and the account image setter to
            // the animator, which swaps frames onto the account menu control.
            RibbonAnimatorHelper.StartAnimateControlImage(RibbonMenuAccoutControlId, "RibbonButtonLoading{0}_Image", ChangeRibbonMenuAccountImage, 8);
        }

        private void StopLoadingAnimation(bool resetGlyph = true)
        {
            // Stopping first prevents a running frame timer from overwriting the image set next.
            RibbonAnimatorHelper.StopAnimateControlImage(RibbonMenuAccoutControlId);
            if (resetGlyph)
            {
                // Restores the default account image, so callers that are about to show an avatar
                // pass false to keep it.
                ResetRibbonMenuAccountImage();
            }
        }

        private void Session_StatusChanged(object sender, EventArgs<Status> e)
        {
            // Any previous animation is stopped and the default image restored before every
            // status, so only Connecting restarts the spinner.
            StopLoadingAnimation();
            switch (e.Value)
            {
                case Status.Connecting:
                    StartLoadingAnimation();
                    UpdateMenuAccountLabel("Status_Busy");
                    ShowNoneRibbonButton();
                    break;
                case Status.Disconnected:
                    // Acts only when the session confirms it is not connected, so a Disconnected
                    // event arriving after a reconnect leaves the menu as it is.
                    if (!_session.IsConnected)
                    {
                        UpdateMenuAccountLabel("Status_NoNetwork");
                        ShowOnlyRibbonButtonConnect();
                    }
                    break;
                case Status.Connected:
                    UpdateMenuAccountLabel("Status_Connected");
                    ShowOnlyRibbonButtonConnect();
                    break;
                case Status.Denied:
                    UpdateMenuAccountLabel("Status_VersionTooLow");
                    ShowOnlyRibbonButtonVersionTooLow();
                    break;
                case Status.ActiveAccount:
                    UpdateMenuAccountLabel("Status_ActiveDevice");
                    ShowNoneRibbonButton();
                    break;
                case Status.ActiveAccountODes:
                    UpdateMenuAccountLabel("Status_NotReady");
                    ShowNoneRibbonButton();
                    break;
                case Status.Login:
                    // No key, so the label becomes the user's name if a user is known, otherwise
                    // the default account label.
                    UpdateMenuAccountLabel();
                    ShowOnlyRibbonButtonLogin();
                    break;
                case Status.Offline:
                    UpdateMenuAccountLabel("Status_Offline");
                    ShowOnlyRibbonButtonConnect();
                    break;
                case Status.ServerError:
                    UpdateMenuAccountLabel("Status_ServerError");
                    ShowOnlyRibbonButtonConnect();
                    break;
                // The label is not changed here; it comes from UpdateMenuAccountLabel via
                // UpdateUserStatus, which shows the signed-in user's name.
                case Status.AlreadyLogin:
                    ShowOnlyRibbonButtonLogout();
                    break;
                case Status.NotAuthenticated:
                    UpdateMenuAccountLabel();
                    ShowOnlyRibbonButtonLogin();
                    break;
                case Status.Kickoff:
                    UpdateMenuAccountLabel("Status_KickOff");
                    ShowOnlyRibbonButtonLogin();
                    break;
                case Status.Locked:
                    UpdateMenuAccountLabel("Status_Locked");
                    ShowOnlyRibbonButtonLogin();
                    break;
            }
        }

        private void Session_BulletinRecived(object sender, EventArgs<BulletinTopicBody> e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // A new auto-closing window is built for each bulletin, bound to the bulletin body
                // through BulletinView's data context.
                AutoCloseWindow autoCloseWindow = new AutoCloseWindow();
                BulletinTopicBody bulletinBody = e.Value;
                autoCloseWindow.Title = bulletinBody.Title;
                autoCloseWindow.Content = new BulletinView
                {
                    DataContext = bulletinBody
                };
                autoCloseWindow.Show();
            });
        }

        private void Session_CheckedUpdate(object sender, EventArgs<UpdateModel> e)
        {
            if (e.Value.Client.HasNewVersion())
            {
                // A hint is drawn onto the About image to signal the update; without a new version
                // the image is left as it is.
                Bitmap bitmap = Resources.RibbonButtonAbout_Image.AddHint();
                ChangeRibbonButtonAboutImage(bitmap);
            }
        }

        private void Session_PremiumUpgraded(object sender, EventArgs<PremiumUpgradedTopicBody> e)
        {
            PremiumUpgradedTopicBody premiumUpgradedTopicBody = e.Value;
            // A premium notice with no signed-in user, or an empty body, is ignored.
            if (_userModel == null || premiumUpgradedTopicBody == null)
            {
                return;
            }
            // Only the pro fields are updated in place; UpdateUserStatus then refreshes the label,
            // avatar badge, expiration and upgrade buttons together.
            _userModel.ProExpiration = premiumUpgradedTopicBody.ProExpiration;
            _userModel.ProStatus = premiumUpgradedTopicBody.ProStatus;
            UpdateUserStatus();
        }
        #region Methods

        public object LoadImage(string imageId)
        {
            // Serves the ribbon's loadImage callback by treating the image id as a resource key;
            // an unknown id returns null.
            return GetResourceByKey(imageId);
        }

        #region Implementation of IGlobalControlCollection

        /// <summary>
        /// These getters share one lookup: the control id plus a suffix forms the resource key, so
        /// a missing resource or a value of the wrong type gives null.
        /// </summary>
        public string GetDescription(IRibbonControl control)
        {
            return GetObjectByKey(control, "Description") as string;
        }

        public string GetLabel(IRibbonControl control)
        {
            return GetObjectByKey(control, "Label") as string;
        }

        public string GetScreentip(IRibbonControl control)
        {
            return GetObjectByKey(control, "Screentip") as string;
        }

        public string GetSupertip(IRibbonControl control)
        {
            return GetObjectByKey(control, "Supertip") as string;
        }

        public Bitmap GetImage(IRibbonControl control)
        {
            return GetObjectByKey(control, "Image") as Bitmap;
        }

        private object GetObjectByKey(IRibbonControl control, string extension)
        {
            // For example, control "RibbonButtonLogin" with extension "Label" looks up
            // "RibbonButtonLogin_Label".
            string key = $"{control.Id}_{extension}";
            return GetResourceByKey(key);
        }

        private object GetResourceByKey(string key)
        {
            object resource;
            // A missing key returns null instead of throwing, so a control without a localized
            // entry simply gets no text or image.
            if (!_resources.TryGetValue(key, out resource))
            {
                return null;
            }
            return resource;
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Each "Extra" callback packs Office's arguments into an array and calls
        /// "&lt;controlId&gt;_&lt;Suffix&gt;" on the host chosen from the control's tag, so plugins
        /// and this class handle controls without one callback name per control.
        /// </summary>
        public string GetDescriptionExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetDescription", parameters);
        }

        public bool GetEnabledExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<bool>(control, "GetEnabled", parameters);
        }

        public Bitmap GetImageExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<Bitmap>(control, "GetImage", parameters);
        }

        public string GetImageMsoExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetImageMso", parameters);
        }

        public string GetLabelExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetLabel", parameters);
        }

        public string GetKeytipExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetKeytip", parameters);
        }

        public RibbonControlSize GetSizeExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<RibbonControlSize>(control, "GetSize", parameters);
        }

        public string GetScreentipExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetScreentip", parameters);
        }

        public string GetSupertipExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetSupertip", parameters);
        }

        public bool GetVisibleExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<bool>(control, "GetVisible", parameters);
        }

        public bool GetShowImageExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<bool>(control, "GetShowImage", parameters);
        }

        public bool GetShowLabelExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<bool>(control, "GetShowLabel", parameters);
        }

        public void OnActionExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            // The three OnAction forms differ only in their argument arrays (control; control and
            // pressed; control, id and index), so the target method's parameters must match the
            // callback kind.
            InvokeMethod(control, "OnAction", parameters);
        }

        public bool GetPressedExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<bool>(control, "GetPressed", parameters);
        }

        public void OnActionExtraPressed(IRibbonControl control, bool pressed)
        {
            object[] parameters = {control, pressed};
            InvokeMethod(control, "OnAction", parameters);
        }

        public int GetItemCountExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<int>(control, "GetItemCount", parameters);
        }

        public string GetItemIdExtra(IRibbonControl control, int index)
        {
            object[] parameters = {control, index};
            // The method suffix is "GetItemID" here but "GetSelectedItemId" in
            // GetSelectedItemIdExtraInt, so target method names must use these exact spellings.
            return InvokeMethod<string>(control, "GetItemID", parameters);
        }

        public Bitmap GetItemImageExtra(IRibbonControl control, int index)
        {
            object[] parameters = {control, index};
            return InvokeMethod<Bitmap>(control, "GetItemImage", parameters);
        }

        public string GetItemLabelExtra(IRibbonControl control, int index)
        {
            object[] parameters = {control, index};
            return InvokeMethod<string>(control, "GetItemLabel", parameters);
        }

        public string GetItemScreenTipExtra(IRibbonControl control, int index)
        {
            object[] parameters = {control, index};
            return InvokeMethod<string>(control, "GetItemScreenTip", parameters);
        }

        public string GetItemSuperTipExtra(IRibbonControl control, int index)
        {
            object[] parameters = {control, index};
            return InvokeMethod<string>(control, "GetItemSuperTip", parameters);
        }

        public string GetTextExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetText", parameters);
        }

        public void OnChangeExtra(IRibbonControl control, string text)
        {
            object[] parameters = { control, text };
            InvokeMethod(control, "OnChange", parameters);
        }

        public string GetSelectedItemIdExtraString(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetSelectedItemID", parameters);
        }

        public int GetSelectedItemIndexExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<int>(control, "GetSelectedItemIndex", parameters);
        }

        public void OnActionExtraIdIndex(IRibbonControl control, string selectedId, int selectedIndex)
        {
            object[] parameters = {control, selectedId, selectedIndex};
            InvokeMethod(control, "OnAction", parameters);
        }

        public string GetContentExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetContent", parameters);
        }

        public int GetItemHeightExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<int>(control, "GetItemHeight", parameters);
        }

        public int GetItemWidthExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<int>(control, "GetItemWidth", parameters);
        }

        public int GetSelectedItemIdExtraInt(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<int>(control, "GetSelectedItemId", parameters);
        }

        public string GetTitleExtra(IRibbonControl control)
        {
            object[] parameters = {control};
            return InvokeMethod<string>(control, "GetTitle", parameters);
        }

        private void InvokeMethod(IRibbonControl control, string methodSuffix, object[] parameters)
        {
            object host;
            string methodName;
            // Resolves both the object to call and the full method name from the control before
            // invoking.
            GenerateHostMethodName(control, methodSuffix, out host, out methodName);

            InvokeHelper.InvokeMethod(host, methodName, parameters, true);
            /* ReportUsage */
            Session.Instance.ReportUsage(host.GetType().Namespace, control.Id);
        }

        private T InvokeMethod<T>(IRibbonControl control, string methodSuffix, object[] parameters)
        {
            object host;
            string methodName;
            GenerateHostMethodName(control, methodSuffix, out host, out methodName);

            // The return value comes back typed as T, so getters such as GetVisible must return a
            // value of the expected type.
            return InvokeHelper.InvokeMethod<T>(host, methodName, parameters, true);
        }

        private void GenerateHostMethodName(IRibbonControl control, string methodSuffix, out object host, out string methodName)
        {
            string controlId = control.Id;
            // For example, control "RibbonButtonStore" with suffix "OnAction" gives
            // "RibbonButtonStore_OnAction".
            methodName = $"{controlId}_{methodSuffix}";
            string tag = control.Tag;
            // Controls merged from a plugin carry that plugin's key as their tag, so their
            // callbacks go to the plugin; untagged base controls are handled by this class.
            host = !string.IsNullOrWhiteSpace(tag) ? PluginsFactory.Instance.FindPlugin(tag) : this;
        }
        #endregion

        #endregion

        public void RibbonButtonProxySetting_OnAction(IRibbonControl control)
        {
            ShowProxyWindow();
        }

        private void ShowProxyWindow()
        {
            PluginsFactory.Instance.ShowWindow(this, new WindowEventArgs(typeof(ProxySettingWindow), typeof(ProxySettingViewModel), true));
        }

        public void RibbonButtonShowLogs_OnAction(IRibbonControl control)
        {
            ShowLogsWindow();
        }

        private void ShowLogsWindow()
        {
            PluginsFactory.Instance.ShowWindow(this, new WindowEventArgs(typeof(LogsViewerWindow), typeof(LogsViewModel), true));
        }

        public void RibbonButtonCleanUpCache_OnAction(IRibbonControl control)
        {
            // Deletion happens only after the user confirms with Yes; any other answer leaves the
            // folder untouched.
            if (System.Windows.Forms.MessageBox.Show(Resources.CleanUpCache_Ask, "lorneRix Tools", MessageBoxButtons.YesNo) !=
                DialogResult.Yes)
            {
                return;
            }
            // Removes the whole temp folder, then confirms completion in a second message box.
            DirectoryHelper.DeleteDirectory(ProductPaths.Instance.TempFolder);
            System.Windows.Forms.MessageBox.Show(Resources.CleanUpCache_Complete, "lorneRix Tools", MessageBoxButtons.OK);
        }

        public void RibbonButtonCleanUpLoginInfo_OnAction(IRibbonControl control)
        {
            if (System.Windows.Forms.MessageBox.Show(Resources.CleanUpLoginInfo_Ask, "lorneRix Tools", MessageBoxButtons.YesNo) !=
                DialogResult.Yes)
            {
                return;
            }
            // Removes the data folder, and with it the saved login information, after the same
            // Yes/No confirmation.
            DirectoryHelper.DeleteDirectory(ProductPaths.Instance.DatasFolder);
            System.Windows.Forms.MessageBox.Show(Resources.CleanUpLoginInfo_Complete, "lorneRix Tools", MessageBoxButtons.OK);
        }

        public void RibbonButtonShare_OnAction(IRibbonControl control)
        {
            PluginsFactory.Instance.ShowWindow(this, new WindowEventArgs(typeof(ShareToMyFriendsWindow), typeof(ShareToMyFriendsViewModel), true));
        }

        public void RibbonButtonStore_OnAction(IRibbonControl control)
        {
            PluginsFactory.Instance.ShowPluginsWindow();
        }

        public void RibbonButtonUpgrade_OnAction(IRibbonControl control)
        {
            _session.UpgradePremium();
        }

        public string RibbonButtonUpgrade_GetLabel(IRibbonControl control)
        {
            // Starts from the upgrade label; only an Owned status switches it to the renew label,
            // and a missing user keeps the upgrade label.
            string label = Resources.RibbonButtonUpgrade_Label;
            UserModel user = _userModel;
            if (user == null)
            {
                return label;
            }
            if (user.ProStatus == ProductOwnedStatus.Owned)
            {
                label = Resources.RibbonButtonRenew_Label;
            }
            return label;
        }
        private void UpdateUpgradeState()
        {
            InvalidateControl(RibbonButtonUpgradeControlId);
        }

        private void Session_UserStatusUpdated(object sender, EventArgs<UserStatusModel> e)
        {
            // A null event or value leaves the user as null, which clears the name from the label
            // and makes the avatar update do nothing.
            UserModel userModel = e?.Value?.User;
            _userModel = userModel;
            UpdateUserStatus();
        }

        /// <summary>
        /// Called after any change to the user model so the name, avatar, expiration label and
        /// upgrade label stay consistent.
        /// </summary>
        private void UpdateUserStatus()
        {
            UpdateMenuAccountLabel();
            UpdateUserAvatar();
            UpdateExpirationState();
            UpdateUpgradeState();
        }
        private void UpdateUserAvatar()
        {
            // Runs on the UI dispatcher and takes a snapshot of the user, so a later replacement
            // of the field does not change this drawing.
            DispatcherHelper.RunAsync(async () =>
            {
                UserModel userModel = _userModel;
                if (userModel == null)
                {
                    return;
                }
                try
                {
                    string avatarUrl = userModel.Avatar;
                    // The avatar is downloaded to a temp file path derived from its URL, then
                    // loaded from that file.
                    string avatarFilePath = avatarUrl.GenerateTempUrlFilePath();
                    await _session.DownloadImage(avatarUrl, avatarFilePath);
                    // Renders a 64x64 bitmap clipped to a circle, so the square avatar appears
                    // round on the ribbon.
                    Bitmap bitmap = new Bitmap(64, 64);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        path.AddEllipse(0, 0, 64, 64);
                        graphics.SetClip(path);
                        using (System.Drawing.Image avatarImage = System.Drawing.Image.FromFile(avatarFilePath))
                        {
                            graphics.DrawImage(avatarImage, 0, 0, 64, 64);
                        }
                        ProductOwnedStatus proStatus = userModel.ProStatus;
                        // A pro badge is drawn only for owned or expired users, and the clip is
                        // reset first so the badge can reach the square corner.
                        if (proStatus != ProductOwnedStatus.NotOwned)
                        {
                            Bitmap proIcon = Resources.RibbonButtonUpgrade_Image_Crop;
                            graphics.ResetClip();
                            ImageAttributes imageAttributes = new ImageAttributes();
                            int proIconWidth = proIcon.Width;
                            int proIconHeight = proIcon.Height;
                            /* 這三個數字，反算回去就是 2013 加號按鈕的位置和大小，官方設計稿上的一半。24 (就是 12 * 2) 是加號按鈕寬高，12 是加號按鈕圓角。
                             * 因為加號按鈕是放在頭像上，超過一半的地方會看不出來，就直接把 pro 做大一點蓋住加號按鈕。
                             * */
                            double resizeRatio = 25.6 / proIconWidth;
                            // For example, a 32x32 icon gives a ratio of 0.8 and a 25x25 badge,
                            // since 25.6 truncates to 25; corpX is 64 − 25 = 39, so the badge sits
                            // at the top-right corner.
                            int resizeWidth = (int)(resizeRatio * proIconWidth);
                            int resizeHeight = (int)(resizeRatio * proIconHeight);
                            int corpX = 64 - resizeWidth;
                            int corpY = 0;
                            if (proStatus == ProductOwnedStatus.Expired)
                            {
                                // Each output color channel becomes 0.3·R + 0.59·G + 0.11·B while
                                // alpha passes through, turning the badge gray for an expired
                                // subscription.
                                ColorMatrix colorMatrix = new ColorMatrix(new[]
                                {
                                    new[] { .3f, .3f, .3f, 0, 0 },
                                    new[] { .59f, .59f, .59f, 0, 0 },
                                    new[] { .11f, .11f, .11f, 0, 0 },
                                    new float[] { 0, 0, 0, 1, 0 },
                                    new float[] { 0, 0, 0, 0, 1 }
                                });
                                imageAttributes.SetColorMatrix(colorMatrix);
                            }
                            graphics.DrawImage(proIcon, new Rectangle(corpX, corpY, resizeWidth, resizeHeight), 0, 0, proIconWidth, proIconHeight, GraphicsUnit.Pixel, imageAttributes);
                        }
                        // The animation is stopped without resetting the glyph, so the default
                        // image does not overwrite the avatar set next.
                        StopLoadingAnimation(false);
                        ChangeRibbonMenuAccountImage(bitmap);
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the animation is stopped and the error logged, and the
                    // previous account image stays in place.
                    StopLoadingAnimation(false);
                    Log.Error(ex, "fail to update user avatar");
                }
            });
        }

        /// <summary>
        /// Merges recursively: each child of insertElement is matched to an existing child, by id
        /// when it has one and by element name otherwise. Matched children are merged level by
        /// level; unmatched ones are tagged and appended. For example, a plugin tab with the same
        /// id as a base tab adds its new groups under the existing tab.
        /// </summary>
        private static void MergeOpenXmlElement(OpenXmlElement inputElement, OpenXmlElement insertElement, string tag)
        {
            // Matches are looked up in a snapshot of the children taken before any append, so
            // elements appended during this pass are never matched against.
            List<OpenXmlElement> allInputElements = inputElement.Elements().ToList();
            foreach (OpenXmlElement element in insertElement.Elements().ToList())
            {
                OpenXmlElement matchElement;
                if (element.HasAttributes && element.GetAttributes().Any(attribute => attribute.LocalName == "id"))
                {
                    string id = InvokeHelper.InvokeGetProperty<StringValue>(element, "Id", false).Value;
                    matchElement = allInputElements.FirstOrDefault(xmlElement => InvokeHelper.InvokeGetProperty<StringValue>(xmlElement, "Id", true).Value == id);
                }
                else
                {
                    // Id-less elements such as the ribbon and tabs containers are matched by name,
                    // which merges their contents instead of duplicating the containers.
                    matchElement = allInputElements.FirstOrDefault(xmlElement => xmlElement.LocalName == element.LocalName);
                }

                if (matchElement != null)
                {
                    MergeOpenXmlElement(matchElement, element, tag);
                }
                else
                {
                    // The tag is set on the element and on all its descendants so every control
                    // from that plugin routes its callbacks back to the plugin.
                    InvokeHelper.InvokeSetProperty(element, "Tag", new StringValue(tag), false);
                    foreach (OpenXmlElement xmlElement in element.Descendants())
                    {
                        InvokeHelper.InvokeSetProperty(xmlElement, "Tag", new StringValue(tag), false);
                    }
                    // A deep clone is appended because the element still belongs to the plugin's
                    // document.
                    inputElement.AppendChild(element.CloneNode(true));
                }
            }
        }

        private static string GenerateRibbonXml07(string xml)
        {
            // Each dictionary entry is a plugin key and its 2007 markup; the key becomes the tag
            // of every control that plugin adds.
            Dictionary<string, string> customUiXmls = PluginsFactory.Instance.GetCustomUiXmls(Ribbon07FileName);
            CustomUI customUi = new CustomUI(xml);
            // The tab list is taken before the merge, so the cleanup below covers the tabs of the
            // base markup.
            List<Tab> tabs = customUi.Ribbon.Tabs.Elements<Tab>().ToList();
            foreach (KeyValuePair<string, string> customUiXml in customUiXmls)
            {
                string tag = customUiXml.Key;
                CustomUI otherCustomUi = new CustomUI(customUiXml.Value);
                MergeOpenXmlElement(customUi, otherCustomUi, tag);
            }

            /*remove empty group*/
            foreach (Tab tab in tabs)
            {
                // An empty group left in the markup could fail ribbon schema validation, so
                // childless groups are removed after the plugin merge. The matches are copied to a
                // list before RemoveChild changes the same children.
                foreach (Group group in tab.Elements<Group>().Where(group => !group.HasChildren).ToList())
                {
                    // Removing happens on the snapshot list, so the enumeration over the tab's
                    // groups is not disturbed.
                    tab.RemoveChild(group);
                }
            }

            return customUi.OuterXml;
        }

        private static string GenerateRibbonXml10(string xml)
        {
            // Same merge as the 2007 path, but with plugin markup and element types from the 2010
            // schema.
            Dictionary<string, string> customUiXmls = PluginsFactory.Instance.GetCustomUiXmls(Ribbon10FileName);
            CustomUI2010 customUi = new CustomUI2010(xml);
            List<Tab2010> tabs = customUi.Ribbon.Tabs.Elements<Tab2010>().ToList();
            foreach (KeyValuePair<string, string> customUiXml in customUiXmls)
            {
                string tag = customUiXml.Key;
                CustomUI2010 otherCustomUi = new CustomUI2010(customUiXml.Value);
                MergeOpenXmlElement(customUi, otherCustomUi, tag);
            }

            /*remove empty group*/
            foreach (Tab2010 tab in tabs)
            {
                // Groups left without children after the merge are dropped, again working from a
                // copied list.
                foreach (Group2010 group in tab.Elements<Group2010>().Where(group => !group.HasChildren).ToList())
                {
                    tab.RemoveChild(group);
                }
            }

            return customUi.OuterXml;
        }
        public string GetCustomUI(string ribbonId)
        {
            // Stores the application here because Office calls GetCustomUI before Ribbon_Load, and
            // the culture lookup in Ribbon_Load needs it.
            _application = Globals.ThisAddIn.Application;
            // Version 12 and earlier get the 2007 markup; for example, version 14 takes the 2010
            // resource instead.
            if ((int)VersionHelper.GetVersion(_application) <= 12)
            {
                return GenerateRibbonXml07(RibbonResourceHelper.GetResourceText(Assembly.GetExecutingAssembly(), RibbonFilePrefixName + Ribbon07FileName));
            }
            return GenerateRibbonXml10(RibbonResourceHelper.GetResourceText(Assembly.GetExecutingAssembly(), RibbonFilePrefixName + Ribbon10FileName));
        }

        public void Ribbon_Load(IRibbonUI ribbonUi)
        {
            // Taken so that no InvalidateControl runs while the ribbon reference is being set.
            lock (LockInvalidateControl)
            {
                _ribbon = ribbonUi;
            }

            _session = Session.Instance;
            try
            {
                // Plugins are initialized and enabled before the language refresh, so their
                // resources are included when the dictionary is built.
                PluginsFactory.Instance.Initialize(ribbonUi);
                /* enable all module that can be open on start */
                PluginsFactory.Instance.EnableModules();
                RefreshLanguage();
                // Event handlers are attached on the UI thread before Open, so any status or user
                // events raised by opening the session reach them.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    _session.StatusChanged += Session_StatusChanged;
                    _session.UserStatusUpdated += Session_UserStatusUpdated;
                    _session.OpenBrowser += Session_OpenBrowser;
                    _session.CloseBrowser += Session_CloseBrowser;

                    _session.BulletinRecived += Session_BulletinRecived;
                    _session.CheckedUpdate += Session_CheckedUpdate;
                    _session.PremiumUpgraded += Session_PremiumUpgraded;
                    _session.Open();
                });
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the ribbon still loads, but the session may
                // not be opened or subscribed.
                Log.Error(ex, "ribbon load error");
            }
        }
    }
}
