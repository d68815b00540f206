using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Request;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
#if CLIENT_SCREENS // the client's screens are not built yet
using garriTra.Client.ViewModels;
#endif
using garriTra.Core;
using garriTra.Helpers;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;
using Nito.AsyncEx;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace garriTra.Client.Web
{
    public partial class Client : IClient, IDisposable
    {
        #region Services

        private readonly ClientService clientService;
        private readonly string clientServiceAddress;
        private ServiceHost serverServiceHost;
        private Shared.IServerService serverService;

        private Shared.IWebBrowserService webBrowserService;

        private ViewModels.WebBrowserViewModel webBrowserHostUI;

        /// <summary>
        /// Show about window.
        /// </summary>
        public async Task ShowAboutWindow(bool forceUpdate = false)
        {
            // The about window reads the about data itself (GetAbout) and falls back to its own
            // texts; it opens only when forced.
            if (forceUpdate)
            {
                await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<ViewModels.AboutViewModel>();
            }
        }

        /// <summary>
        /// Gets information about this add-in.
        /// </summary>
        public async Task<IAbout> GetAbout(CancellationToken token = default)
        {
            return (await this.Request<Response<AboutModel>>(HttpMethod.Get, "/about", null, token).ConfigureAwait(false)).Body;
        }

        /// <summary>
        /// Post feedback to remote.
        /// </summary>
        internal async Task<FeedbackResultModel> Feedback(string filePath, CancellationToken token = default)
        {
            return await this.Session.Feedback(filePath, token).ConfigureAwait(false);
        }

        #endregion Services

        #region Wcf

#if CLIENT_WCF_V1 // an older browser contract (Register/Show/Navigate), not 008's
        private void StartWcfServices()
        {
            Log.Info("start to initialize services");

            // Services start in a fixed order: server host, then client service, then the server
            // proxy. StartserverService differs from StartServerService only in case.
            this.StartServerService();

            this.StartClientService();

            this.StartserverService();

            Log.Info("initialize services completely");
        }
#endif

#if CLIENT_WCF_V1 // an older browser contract (Register/Show/Navigate), not 008's
        private void StopWcfServices()
        {
            Log.Info("start to finalize services completely");

            // Only the server service is stopped here; the client service and browser service are
            // not touched.
            this.StopServerService();

            Log.Info("finalize services completely");
        }
#endif

        public void RefreshWebBrowserLoadingState(bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
        {
            this.webBrowserHostUI?.RefreshLoadingState(isLoading, canGoBack, canGoForward, canReload);
        }

        public void RefreshWebBrowserTitle(string title)
        {
            // Title updates are ignored while no browser host UI exists.
            if (this.webBrowserHostUI == null) return;
            this.webBrowserHostUI.Header = title;
        }

#if CLIENT_WCF_V1 // an older browser contract (Register/Show/Navigate), not 008's
        private async Task StartWebBrowserService(string url)
        {
            try
            {
                // The browser service is fetched and registered only once; later calls reuse it
                // and only show it and navigate.
                if (webBrowserService == null)
                {
                    var service = this.serverService.GetWebBrowserService();
                    await service.Register(this.clientService, this.clientServiceAddress);
                    webBrowserService = service;
                }
                // If Register throws, the catch logs it and webBrowserService stays null, so
                // the next call registers again.
                webBrowserService?.Show();
                webBrowserService?.Navigate(url);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "fail to register client.");
            }
        }
#endif

#if CLIENT_WCF_V1 // an older browser contract (Register/Show/Navigate), not 008's
        private async Task StopWebBrowserService()
        {
            try
            {
                if (webBrowserService != null)
                {
                    // Unregisters first, then blanks the page and hides the window; the field is
                    // cleared last, so a failure partway leaves it set and a later stop retries
                    // the whole sequence.
                    await webBrowserService.Unregister(this.clientService, this.clientServiceAddress);

                    // Navigating to an empty string clears the shown page before the window is
                    // hidden.
                    webBrowserService.Navigate(string.Empty);

                    webBrowserService.Hide();

                    this.webBrowserService = null;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "fail to unregister client.");
            }
        }
#endif

        #endregion Wcf

        #region Common

        public void ClearCache(Func<string, bool> filter = null, string regionName = null)
        {
            this.Session.ClearCache(filter, regionName);
        }

        /// <summary>
        /// Clears both the stored password and the app key before restarting, so the next start
        /// needs a fresh login.
        /// </summary>
        public void ClearLogin()
        {
            ClearPassword();

            this.ClearAppKey();

            //restart
            Restart();
        }

        #endregion Common

        #region Temp

        private void StartTempFolder()
        {
            garriTra.Core.ProductPaths.SetTempFolder(Settings.Default.TempFolder);
        }

        public void SaveTempFolder(string path)
        {
            // SetTempFolder returns the folder it actually applied, and that value is persisted
            // rather than the raw path passed in.
            var folder = garriTra.Core.ProductPaths.SetTempFolder(path);
            Settings.Default.TempFolder = folder;
            Settings.Default.Save();
        }

        #endregion Temp

        #region AppKey

#if CLIENT_WCF_V1 // the app key of an older browser contract's client service
        private async Task UpdateAppKey(CancellationToken token)
        {
            // If Session or ClientService is null, task is null and awaiting it throws a
            // NullReferenceException.
            var task = this.Session?.ClientService?.AppKey();

            var appKey = await task;

            this.SetAppKey(appKey);
        }
#endif

        private void SetAppKey(string appKey)
        {
            // The key goes to the session for current requests and to AppKeyManager so it persists
            // across restarts.
            this.Session.SetAppKey(appKey);
            AppKeyManager.Instance.Save(appKey);
        }

        private void ClearAppKey()
        {
            // Both the session key and the stored key are cleared, keeping the two in step.
            this.Session.SetAppKey(string.Empty);
            AppKeyManager.Instance.Reset();
        }

        #endregion AppKey

        #region Advertisement

        /// <summary>
        /// Gets ribboned advertisement.
        /// </summary>
        public IAdvertisementWithIcon RibbonAdvertisement { get; private set; }

        /// <summary>
        /// Ocurred when ribbon advertisement changed.
        /// </summary>
        public event EventHandler<EventArgs<IAdvertisement>> RibbonAdvertisementChanged;

        public async Task<IContentAdvertisements> GetContentAdvertisements(ContentKind type, int start, int size, string keywords, string group, IEnumerable<string> filters, IEnumerable<string> tags, CancellationToken token = default)
        {
            return await this.SearchContentAdvertisements(type, start, size, keywords, group, filters, tags, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Track an action (view | visit) for advertisement.
        /// </summary>
        /// <returns>True if succeed, otherwise false.</returns>
        public async Task<bool> TrackAdvertisement(TrackActionKind action, int id, CancellationToken token = default)
        {
            return await this.TrackAdvertisement(id, action, token).ConfigureAwait(false);
        }

#if CLIENT_MODELS // no reply model implements IAdvertisementWithIcon
        /// <summary>
        /// Refresh ribbon advertisement.
        /// </summary>
        public async void RefreshRibbonAdvertisement()
        {
            // ConfigureAwait(false) means the change event below may be raised on a thread-pool
            // thread; handlers that touch UI must marshal themselves.
            var advertisement = (await this.Request<Response<AdvertisementModel>>(HttpMethod.Get, "/ads/ribbon").ConfigureAwait(false)).Body;

            this.RibbonAdvertisementInternal(advertisement);
        }
#endif

        private void RibbonAdvertisementInternal(IAdvertisementWithIcon value)
        {
            this.RibbonAdvertisement = value;
            // The event carries the same value just stored in RibbonAdvertisement, which may be
            // null.
            this.RibbonAdvertisementChanged?.Invoke(this, new EventArgs<IAdvertisement>(value));
        }

        #endregion Advertisement

        #region Error

        /// <summary>
        /// Show error window.
        /// </summary>
        public void ShowError(Exception exception)
        {
            try
            {
                // Shows the error on the UI thread through the dispatcher; if resolving it fails,
                // the catch below falls back to a plain system message box on the calling thread.
                Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()?.ExecuteOnMainThreadAsync(() =>
                {
                    _ = garriTra.Themes.Extensions.Helpers.MetroViewModelHelper.ShowDialog(garriTra.Theme.Extensions.Properties.Resources.Error, exception?.Message, garriTra.Theme.Extensions.Properties.Resources.OK, isModal: true);
                }, true);
            }
            catch (Exception)
            {
                _ = System.Windows.MessageBox.Show(exception?.Message, garriTra.Theme.Extensions.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Error

        #region Function

        public async Task<IValidationResult> ValidateFunction(string id, CancellationToken token = default)
        {
            var result = await this.Validate(id, token).ConfigureAwait(false);
            return result;
        }

        #endregion Function

        #region Network

        /// <summary>
        /// Occurred when network changed.
        /// </summary>
        public event EventHandler<EventArgs<bool>> NetworkChanged;

        private void RefreshNetworkChanged(bool isConnected)
        {
            this.NetworkChanged?.Invoke(this, new EventArgs<bool>(isConnected));
        }

        #endregion Network

        #region Notification

        private Models.NotificationsManager updateChecker;

#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        internal async Task<NotificationMessage> GetNotification()
        {
            return await this.Session.GetNotification().ConfigureAwait(false);
        }
#endif


#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        internal async Task<bool> TrackNotification(int id, TrackActionKind action)
        {
            return await this.Session.TrackNotification(id, action).ConfigureAwait(false);
        }
#endif


        private void StartNotification()
        {
            try
            {
                // Stops any running manager before creating a new one, so repeated starts do not
                // leave two checkers polling.
                this.StopNotification();

                this.updateChecker = new Models.NotificationsManager(this);
                this.updateChecker.Start();
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(exception, "fail to start notification.");
            }
        }

        private void StopNotification()
        {
            try
            {
                this.updateChecker?.Stop();
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(exception, "fail to stop notification.");
            }
        }

        #endregion Notification

        #region Request

#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        public async Task<TResponse> Request<TResponse>(HttpMethod method, string resource, object data = null, CancellationToken token = default, TimeSpan expiration = default) where TResponse : IResponse
        {
            return await this.Session.Request<TResponse>(method, resource, data, token, expiration).ConfigureAwait(false);
        }
#endif


#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        public async Task<TResponse> Upload<TResponse>(HttpMethod method, string resource, Dictionary<string, string> filePaths, CancellationToken token = default) where TResponse : IResponse
        {
            return await this.Session.Upload<TResponse>(method, resource, filePaths, token).ConfigureAwait(false);
        }
#endif


        public async Task HandleAction(IAction action)
        {
            await this.Handle(action).ConfigureAwait(false);
        }

        public async Task<TResponse> GetResponseWithRetry<TResponse>(string urlPath, Func<Task<TResponse>> get, Func<Task<TResponse>> retry, CancellationToken token = default) where TResponse : IResponse
        {
            try
            {
                return await get().ConfigureAwait(false);
            }
            catch (HttpRequestException exception) when (!token.IsCancellationRequested && !retrying.Value)
            {
                // A failed connection is tried once more from scratch; the retry (which calls
                // Request again) is not retried itself.
                Log.Error(exception, "request failed, retrying: " + urlPath);
                retrying.Value = true;
                return await retry().ConfigureAwait(false);
            }
        }

        private static readonly AsyncLocal<bool> retrying = new AsyncLocal<bool>();

        #endregion Request

        #region Dialog

        private async Task<bool> Show(string title, string message, string okContent, string cancelContent = "", IPathIcon icon = null, Func<Task> okAction = null, bool isModal = true)
        {
            // Falls back to a no-op action so the message box always gets a non-null OK callback.
            okAction = okAction ?? (() => Task.CompletedTask);

            return await garriTra.Themes.Extensions.Helpers.MetroViewModelHelper.ShowDialog(title, message, okContent, cancelContent, okAction, isModal);
        }

        #endregion Dialog

        #region BreakingChangeReminder

#if CLIENT_SCREENS // the client's screens are not built yet
        private bool IsBreakingChange()
        {
            var current = ProductInfos.Version;
            // A missing or unparsable stored version falls back to 0.0, so a first run with any
            // current major above zero counts as a breaking change. For example, stored "2.5.1"
            // against current 3.0.0 gives 3 > 2, which is true.
            var last = System.Version.TryParse(Helpers.VersionManager.Instance.Value, out var version) ? version : new System.Version();

            // The stored version is overwritten before the comparison returns, so the reminder
            // fires once per major upgrade: the next call compares equal majors and returns false.
            if (current.CompareTo(last) != 0)
            {
                Helpers.VersionManager.Instance.Save(current.ToString());
            }

            // Only the major number counts, and only when it goes up; a minor bump such as 3.0 to
            // 3.4, or a downgrade, gives false.
            return current.Major.CompareTo(last.Major) > 0;
        }
#endif

#if CLIENT_SCREENS // the client's screens are not built yet
        private void ShowBreakingChangeReminder()
        {
            // IsBreakingChange also saves the current version, so calling it here has a side
            // effect even when no reminder is shown.
            if (!IsBreakingChange()) return;

            // The dialog is queued on the main thread and not awaited, so this method returns
            // before the user answers and the answer is discarded.
            _ = Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(async () =>
            {
                await garriTra.Theme.Drawing.MessageBox.ShowAsync(garriTra.Theme.Extensions.Properties.Resources.ReminderHelpMessage
                                                   , garriTra.Theme.Extensions.Properties.Resources.BreakingChangesReminderHelpTitle
                                                   , garriTra.Theme.Extensions.Properties.Resources.UpdateNow
                                                   , garriTra.Theme.Extensions.Properties.Resources.Later
                                                   , icon: garriTra.Theme.Extensions.Properties.Resources.SvgReminder);
            }, true);
        }
#endif

        #endregion BreakingChangeReminder

        #region Upload

        public async Task<IUploadSpaces> GetUploadSpaces(CancellationToken token = default)
        {
            return (await this.Request<Response<UploadSpacesModel>>(HttpMethod.Get, "/contents/upload/spaces", null, token).ConfigureAwait(false)).Body;
        }

        public async Task<IUploadPermission> GetUploadPermission(string spaceId, ContentKind type, CancellationToken token = default)
        {
            return (await this.Request<Response<UploadPermissionModel>>(HttpMethod.Get, "/contents/upload/permission", new { spaceId, type }, token).ConfigureAwait(false)).Body;
        }

#if CLIENT_MODELS // no reply model implements IUploads
        public async Task<IUploads> GetUploads(string spaceId, ContentKind type, int start, int size, CancellationToken token = default)
        {
            return await this.Session.GetUploads(spaceId, type, start, size, token).ConfigureAwait(false);
        }
#endif

        public async Task<IUploadResult> PostUpload(string spaceId, ContentKind type, string filePath, CancellationToken token = default)
        {
            return await this.UploadContent(spaceId, type, filePath, token).ConfigureAwait(false);
        }

#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        public async Task<bool> DeleteUpload(string id, ContentKind type, CancellationToken token = default)
        {
            return await this.Session.DeleteUpload(id, type, token).ConfigureAwait(false);
        }
#endif


#if CLIENT_REPEATS // built once, in Client.Requests/Client.Contents
        public async Task<bool> UpdateUpload(IUpload upload, ContentKind type, CancellationToken token = default)
        {
            return await this.Session.UpdateUpload(upload, type, token).ConfigureAwait(false);
        }
#endif


        #endregion Upload

        #region Process

        private readonly Nito.AsyncEx.AsyncManualResetEvent ForceOfflineHandle = new Nito.AsyncEx.AsyncManualResetEvent(false);

        /// <summary>
        /// Occurred when ready state changed.
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsReadyChanged;

        private void ForceOffline()
        {
            // Reset puts the handle in the unsignalled state first, so the continuation registered
            // below waits for a new Set instead of running immediately on an old signal.
            this.ForceOfflineHandle.Reset();
            this.hasInternet = false;
            // OnForceOnline runs only after ForceOfflineHandle is set again; until then
            // hasInternet stays false.
            this.ForceOfflineHandle.WaitAsync().ContinueWith(this.OnForceOnline);
        }

        private readonly AsyncManualResetEvent ForceBusyHandle = new AsyncManualResetEvent(false);

        /// <summary>
        /// Occurred when busy state changed.
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsBusyChanged;

        private void ForceBusy()
        {
            // Same pattern as ForceOffline: reset, mark busy, and let OnForceIdle run once
            // ForceBusyHandle is set.
            this.ForceBusyHandle.Reset();
            this.IsBusy = true;
            this.ForceBusyHandle.WaitAsync().ContinueWith(this.OnForceIdle);
        }

        static readonly TimeSpan CheckInternetInterval;
        static readonly TimeSpan TrackFunctionInterval;
        /// <summary>
        /// Holds one async lock per cache key, created on demand, so concurrent loads of the same
        /// key are serialised.
        /// </summary>
        readonly ConcurrentDictionary<string, Nito.AsyncEx.AsyncLock> cachelocker = new ConcurrentDictionary<string, Nito.AsyncEx.AsyncLock>();
        private EventHandler<EventArgs<IContentUpdates>> contentUpdatesChanged;
        private readonly IAddin addin;
        private readonly MvvmCross.Logging.IMvxLog Log;
        private bool IsLoggedInraw;
        private Task actionstask;
        private CancellationTokenSource actionstasksource;
        private readonly Models.Http.Session sessionraw;
        private EmbedPortalModel embedPortal;
        private Models.Http.Message.MessageKind noTrackApmsg;
        private DateTime noTrackApmsgExpiration;
        private int noTrackApcount;
        private string traceId;
        private garriTra.Models.Proxy.ProxySetting proxySetting;
        private garriTra.Helpers.RegistryHelper.RegistryMonitor monitor;

        private garriTra.Models.Session.ITracker tracker;

        private IUpdate currentUpdate;
        private EventHandler<EventArgs<IUpdate>> updateChanged;
        private IUser userraw;
        private IUserPermissions permissionsraw;
        private EventHandler<PropertyChangedEventArgs<IUser>> userChanged;
        private EventHandler<PropertyChangedEventArgs<IUserPermissions>> userPermissionsChanged;
        private EventHandler<PropertyChangedEventArgs<ISubscriptions>> subscriptionsChanged;

        #endregion Process
    }
}
