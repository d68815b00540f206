// The client's state and the steps its readable versions (Client.cs and its Browser, Requests, Contents,
// Downloads, Lifetime and Messages pieces) call but declare
// nowhere, written from those callers.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Helpers.WebHelper;
using garriTra.Models.Event;
using garriTra.Models.Proxy;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using MvvmCross;
using MvvmCross.Logging;
using Nito.AsyncEx;

namespace garriTra.Client.Web
{
    public partial class Client
    {
        private static readonly TimeSpan MetadataCacheTime = TimeSpan.FromMinutes(30);
        private static readonly TimeSpan ContentsCacheTime = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan ValidationExpiration = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan HeartbeatInterval = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan ListenInterval = TimeSpan.FromSeconds(2);

        private readonly ConcurrentDictionary<string, AsyncLock> Locks = new ConcurrentDictionary<string, AsyncLock>();
        // How many callers hold or wait on each url's lock in Locks; read and written under lock (Locks).
        private readonly System.Collections.Generic.Dictionary<string, int> LockUsers = new System.Collections.Generic.Dictionary<string, int>();
        private readonly AsyncManualResetEvent _openCompleted = new AsyncManualResetEvent(false);
        private readonly AsyncManualResetEvent _sessionReady = new AsyncManualResetEvent(false);
        private Task _sessionTask;
        private CancellationTokenSource _sessionCancellation;
        private Timer _heartbeat;
        private Timer _listener;
        private bool _isReady;
        private bool _isBusy;

        public Client()
        {
            sessionraw = new Models.Http.Session(Properties.Settings.Default.OverriddenHost);
            Log = Mvx.IoCProvider.TryResolve(out IMvxLog log)
                ? log
                : new MvxLog(Mvx.IoCProvider.TryResolve(out Microsoft.Extensions.Logging.ILogger logger) ? logger : null);
            // The browser process calls back into this client; each client has its own callback address.
            clientService = new ClientService(this);
            clientServiceAddress = "net.pipe://localhost/1B49B607-8269-4D26-AB05-0777FECBD001/" + Guid.NewGuid().ToString();
            // The proxy saved on the settings' proxy page (the add-in's proxy manager), followed as it changes.
            if (Mvx.IoCProvider.TryResolve(out proxyManager))
            {
                Session.SetProxy(proxyManager.GetProxy());
                proxyManager.Changed += OnProxyChanged;
            }
        }

        private readonly garriTra.Models.Client.IProxyManager proxyManager;

        /// <summary>
        /// The requests and the browser process go through the proxy now saved.
        /// </summary>
        private void OnProxyChanged(object sender, EventArgs<garriTra.Models.Client.IProxySetting> args)
        {
            Session.SetProxy(proxyManager.GetProxy());
            try
            {
                webBrowserService?.SetProxy(_proxy.ToString());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "fail to pass the proxy to the browser");
            }
        }

        internal Models.Http.Session Session => sessionraw;

        private Task InitializeAsync() => Open();

        /// <summary>
        /// The saved proxy (the client's own, else the proxy manager's) in the client's own model, whose
        /// text is the JSON the browser process reads; none saved leaves the system's settings in use.
        /// </summary>
        private Models.ProxySetting _proxy => proxySetting == null
            ? proxyManager?.GetProxySetting() is garriTra.Models.Client.IProxySetting saved
                ? new Models.ProxySetting(saved.Kind == garriTra.Models.Client.ProxyKind.ManualProxy ? ProxyKind.ManualProxy
                        : saved.Kind == garriTra.Models.Client.ProxyKind.NoProxy ? ProxyKind.NoProxy : ProxyKind.UseRegisterSetting,
                    saved.Host, saved.Port, saved.IsAuthorizationRequired, saved.UserName, saved.Password, saved.Domain)
                : new Models.ProxySetting(ProxyKind.UseRegisterSetting)
            : new Models.ProxySetting((ProxyKind)proxySetting.ProxyType, proxySetting.Host, proxySetting.Port,
                !string.IsNullOrEmpty(proxySetting.UserName), proxySetting.UserName, proxySetting.Password, proxySetting.Domain);

        /// <summary>
        /// The web service's address a portal names, the public one first.
        /// </summary>
        private static string GetHost(PortalModel portal) => portal?.Public ?? portal?.Api;

        public IEmbedPortalModel EmbedPortal { get; private set; }

        public IUser User => userraw;

        public IUserPermissions Permissions => permissionsraw;

        public ITracker Tracker => tracker;

        public bool IsReady => _isReady;

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                IsBusyChanged?.Invoke(this, new EventArgs<bool>(value));
            }
        }

        public event EventHandler<PropertyChangedEventArgs<IUser>> UserChanged
        {
            add { userChanged += value; }
            remove { userChanged -= value; }
        }

        public event EventHandler<PropertyChangedEventArgs<IUserPermissions>> PermissionsChanged
        {
            add { userPermissionsChanged += value; }
            remove { userPermissionsChanged -= value; }
        }

        public event EventHandler<PropertyChangedEventArgs<ISubscriptions>> UserSubscriptionChanged
        {
            add { subscriptionsChanged += value; }
            remove { subscriptionsChanged -= value; }
        }

        private void SetReady(bool isReady)
        {
            if (_isReady == isReady) return;
            _isReady = isReady;
            if (!isReady) _sessionReady.Reset();
            IsReadyChanged?.Invoke(this, new EventArgs<bool>(isReady));
        }

        // The session's readiness and business are this client's own (SetReady, IsBusy); nothing else
        // reports them, so the hooks only log.
        private void HookReadyChanged() => Log.Info("ready changes are raised by the client");
        private void UnhookReadyChanged() => Log.Info("ready changes stop with the session");
        private void HookBusyChanged() => Log.Info("busy changes are raised by the client");
        private void UnhookBusyChanged() => Log.Info("busy changes stop with the session");

        /// <summary>
        /// The message pipe of the session: the device's app key and the server's time (the WCF pipes
        /// open with the browser, see Login).
        /// </summary>
        private async Task<bool> OpenPipeAsync(CancellationToken token)
        {
            await RegisterAppKey(token);
            return await Ping(token);
        }

        /// <summary>
        /// Stops the heartbeat and the bulletins; on sign-out also drops the session and the replies cached for it.
        /// </summary>
        private Task ClosePipeAsync(CancellationToken? token = null, bool clearSession = false, bool clearCache = false)
        {
            _heartbeat?.Dispose();
            _heartbeat = null;
            StopNotification();
            if (clearSession)
                Session.SetSession(null);
            if (clearCache)
                Session.ClearCache();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Signs in with the stored user token, else signs the device in without a user (the same
        /// sign-in with no account, the device named by its app key): a session of the device alone,
        /// which is not stored as the user's.
        /// </summary>
        private async Task<bool> SignInAsync(CancellationToken token)
        {
            var stored = UserTokenManager.Instance.Value;
            if (!string.IsNullOrEmpty(stored?.SessionId))
            {
                Session.SetSession(stored.SessionId);
                return true;
            }
            var response = await Request<Response<UserTokenModel>>(HttpMethod.Post, "/sign-in", null, token);
            if (!response.IsSuccessful || response.Body == null)
            {
                Log.Info("sign-in refused: " + response.Error?.Message);
                return false;
            }
            Session.SetSession(response.Body.SessionId);
            return true;
        }

        /// <summary>
        /// Signs in with an account name and its password (the same sign-in, with the account), then loads
        /// the profile; a refused sign-in throws with the server's message and stores nothing.
        /// </summary>
        public async Task LoginWithPassword(string accountName, string password)
        {
            var response = await Request<Response<UserTokenModel>>(HttpMethod.Post, "/sign-in",
                new SignInModel(accountName, password), CancellationToken.None);
            if (!response.IsSuccessful || response.Body == null)
                throw new InvalidOperationException(response.Error?.Message ?? "sign-in refused");
            SetUserToken(response.Body);
            await RefreshUserProfile(CancellationToken.None, true);
            UserLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        private void SetUserToken(IUserToken value)
        {
            Session.SetSession(value?.SessionId);
            UserTokenManager.Instance.Save(value);
        }

        private async Task InitializeSessionAsync(CancellationToken token)
        {
            await SetPortal(token);
        }

        private void ApplySession()
        {
            SetReady(true);
        }

        private async Task LoadSettingsAsync(CancellationToken token)
        {
            await FetchEmbedPortal(token);
            // The portal's main action (the about window, a page...) runs once the session has
            // opened; Open does not wait for it.
            actionstask = HandlingActions();
        }

        /// <summary>
        /// The session's periodic work: the heartbeat (ping, pulled messages, new contents) and the bulletins.
        /// </summary>
        private void StartHeartbeat()
        {
            _heartbeat?.Dispose();
            _heartbeat = new Timer(async _ =>
            {
                try
                {
                    await Ping(CancellationToken.None);
                    await Loop();
                    await UpdateContentsState(CancellationToken.None);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "heartbeat failed");
                }
            }, null, HeartbeatInterval, HeartbeatInterval);
            StartNotification();
        }

        /// <summary>
        /// Pulls the pushed messages every two seconds while a page of the web service waits for its
        /// answer (payment, licence, profile), until StopListenMessage.
        /// </summary>
        public void StartListenMessage()
        {
            var listener = new Timer(async _ =>
            {
                try
                {
                    await Loop();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "message pull failed");
                }
            }, null, TimeSpan.Zero, ListenInterval);
            Interlocked.Exchange(ref _listener, listener)?.Dispose();
        }

        public void StopListenMessage() => Interlocked.Exchange(ref _listener, null)?.Dispose();

        /// <summary>
        /// Saves the name and/or the avatar (a base64 PNG) the user chose; null leaves that one as it is.
        /// </summary>
        public async Task UpdateUserProfile(string username, string avatar, CancellationToken token = default)
        {
            var response = await Request<Response<object>>(HttpMethod.Put, "/profile", new { name = username, avatar }, token);
            if (!response.IsSuccessful)
                throw new InvalidOperationException(response.Error?.Message);
            await RefreshUserProfile(token);
        }

        private void RegisterHandlers()
        {
            IsReadyChanged -= OnReadyChanged;
            IsReadyChanged += OnReadyChanged;
        }

        private void OnReadyChanged(object sender, EventArgs<bool> args) => Log.Info("session ready: " + args.Value);

        public async Task RefreshUserProfile(CancellationToken token = default, bool forceEvents = false)
        {
            var user = (await Request<Response<UserModel>>(HttpMethod.Get, "/user", null, token)).Body;
            var permissions = (await Request<Response<UserPermissionsModel>>(HttpMethod.Get, "/user/permissions", null, token)).Body;
            var oldUser = userraw;
            userraw = user;
            if (forceEvents || !Equals(oldUser, user))
                userChanged?.Invoke(this, new PropertyChangedEventArgs<IUser>(oldUser, user));
            if (!Equals(oldUser?.Subscriptions, user?.Subscriptions))
                subscriptionsChanged?.Invoke(this, new PropertyChangedEventArgs<ISubscriptions>(oldUser?.Subscriptions, user?.Subscriptions));
            var oldPermissions = permissionsraw;
            permissionsraw = permissions;
            if (!Equals(oldPermissions, permissions))
                userPermissionsChanged?.Invoke(this, new PropertyChangedEventArgs<IUserPermissions>(oldPermissions, permissions));
        }

        private bool IsSignedIn() => userraw != null;

        private Task BeforeSignOutAsync()
        {
            SetReady(false);
            return Task.CompletedTask;
        }

        private void ClearUserData()
        {
            Session.SetSession(string.Empty);
            UserTokenManager.Instance.Reset();
            LocalPortalManager.Instance.Reset();
            var oldUser = userraw;
            userraw = null;
            permissionsraw = null;
            if (oldUser != null)
                userChanged?.Invoke(this, new PropertyChangedEventArgs<IUser>(oldUser, null));
        }

        /// <summary>
        /// A page that is done (the sign-in page once signed in) closes the browser window it was shown in.
        /// </summary>
        private Task HideLoadingWindowAsync() => HideBrowser();

        private Task Launch(string url)
        {
            UrlHelper.OpenUrl(url);
            return Task.CompletedTask;
        }

        private void ClearPagesCache(ContentKind type)
        {
            Session.ClearCache(key => key.StartsWith("contents?") && key.Contains("type=" + type));
        }

        private void ApplyContentUpdates(IContentUpdates updates)
        {
            contentUpdatesChanged?.Invoke(this, new EventArgs<IContentUpdates>(updates));
            // the older library plug-ins read the counts by their content types
            var counts = new garriTra.Models.Content.ContentCountModel();
            foreach (var pair in updates ?? (IContentUpdates) new ContentUpdatesModel())
                if (Enum.TryParse<garriTra.Models.Content.ContentType>(pair.Key.ToString(), out var type))
                    counts[type] = pair.Value;
            ContentCountChanged?.Invoke(this, new EventArgs<garriTra.Models.Content.ContentCountModel>(counts));
        }

        public void Dispose()
        {
            _heartbeat?.Dispose();
            StopNotification();
            _sessionCancellation?.Cancel();
            // the callback service stays hosted across sessions (the relay keeps its address) until the client goes
            try
            {
                serverServiceHost?.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "fail to stop client service");
            }
        }
    }
}
