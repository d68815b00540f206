/*
 * Connection lifecycle, status bookkeeping and browser requests for the session. Open starts a
 * background loop that repeats ProbeServerAsync until it returns true; Close cancels that loop and
 * the heartbeat listener. ApplyStatus is the single place that sets the IsConnected, IsReady and
 * IsLogin flags and raises the status events. Network address and availability changes feed back
 * into Open or Close. Login and profile pages are not opened here directly: the session raises
 * OpenBrowser or CloseBrowser with a BrowserUrlModel for a subscriber to act on.
 */
using garriTra.Client.HttpModels;
using garriTra.Client.Models;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.RegistryHelper;
using garriTra.Helpers.TimeHelper;
using garriTra.Logger;
using garriTra.Models.Topic.Bulletin;
using garriTra.Models.Topic.Event;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using BrowserUrlModel = garriTra.Client.Models.BrowserUrlModel;
using ErrorCode = garriTra.Client.Models.ErrorCode;

namespace garriTra.Client.Web.Session
{
    /// <summary>
    ///     会话基类
    /// </summary>
    public partial class Session : IDisposable
    {
        /// <summary>
        ///     需要打开浏览器
        /// </summary>
        public event EventHandler<EventArgs<BrowserUrlModel>> OpenBrowser
        {
            // OpenBrowser is backed by browserUrlChangedHandler, which RaiseBrowserRequest
            // invokes.
            add { browserUrlChangedHandler += value; }
            remove { browserUrlChangedHandler -= value; }
        }

        /// <summary>
        ///     需要关闭浏览器
        /// </summary>
        public event EventHandler<EventArgs<BrowserUrlModel>> CloseBrowser
        {
            // CloseBrowser is backed by browserUrlRequestedHandler, which CloseLocalBrowser
            // invokes.
            add { browserUrlRequestedHandler += value; }
            remove { browserUrlRequestedHandler -= value; }
        }

        /// <summary>
        ///     首次打开插件链接服务器
        /// </summary>
        public void Open()
        {
            // A running probe or a leftover token source is torn down first, so at most one probe
            // loop is meant to be live per session.
            if (backgroundTask != null && !backgroundTask.IsCompleted || connectionCancellation != null)
            {
                Close();
            }

            connectionCancellation = new CancellationTokenSource();
            var token = connectionCancellation.Token;

            // The probe loop has an empty body and keeps calling ProbeServerAsync with the same
            // token until it reports success; cancelling via Close stops it.
            backgroundTask = Task.Run(async () =>
            {
                while (!await ProbeServerAsync(token))
                {
                }
            }, token);
        }

        /// <summary>
        ///     插件关闭时停止会话
        /// </summary>
        public void Close()
        {
            // Clearing the field after cancelling lets the next Open see no active connection and
            // skip its own Close call.
            connectionCancellation?.Cancel();
            connectionCancellation = null;
            // The heartbeat listener is stopped together with the connection, so Close also ends
            // topic polling.
            StopTopicListener();
        }

        public void Restart()
        {
            Close();
            Open();
        }

        /// <summary>
        ///     设置连接状态
        ///     无网络状态，需要连接会话
        ///     等待服务器连接
        ///     连接成功
        ///     未登录
        ///     已登录
        ///     被顶掉登录
        /// </summary>
        private void ApplyStatus(Status status)
        {
            // The statusChanged event fires before the flags below are updated, so subscribers
            // still read the previous IsConnected, IsReady and IsLogin values.
            statusChanged?.Invoke(this, new EventArgs<Status>(status));

            switch (status)
            {
                // Status values not listed here raise the event but leave every flag unchanged.
                default:
                    break;
                case Status.NoNetwork:
                case Status.VersionTooLow:
                case Status.ActiveDevice:
                case Status.NotReady:
                case Status.ServerError:
                    IsConnected = false;
                    IsReady = false;
                    IsLogin = false;
                    break;
                case Status.Connected:
                    IsConnected = true;
                    IsReady = false;
                    IsLogin = false;
                    break;
                case Status.Offline:
                    IsConnected = false;
                    IsReady = false;
                    IsLogin = false;
                    offlineHandler?.Invoke(this, EventArgs.Empty);
                    break;
                // Ready leaves IsLogin untouched, so an existing login survives a return to Ready.
                case Status.Ready:
                    IsConnected = true;
                    IsReady = true;
                    readyHandler?.Invoke(this, EventArgs.Empty);
                    break;
                // Login, Logout, Kickoff and Locked leave IsReady as it was.
                case Status.Login:
                    IsConnected = true;
                    IsLogin = true;
                    loginHandler?.Invoke(this, EventArgs.Empty);
                    CloseLocalBrowser(BrowserUrl.Login);
                    break;
                case Status.Logout:
                    IsConnected = true;
                    IsLogin = false;
                    logoutHandler?.Invoke(this, EventArgs.Empty);
                    break;
                case Status.Kickoff:
                    IsConnected = true;
                    IsLogin = false;
                    kickoffHandler?.Invoke(this, EventArgs.Empty);
                    // IsLogin was just set to false, so Login only reopens the login page if
                    // IsReady is still true.
                    Login();
                    break;
                case Status.Locked:
                    IsConnected = true;
                    IsLogin = false;
                    lockedHandler?.Invoke(this, EventArgs.Empty);
                    CloseLocalBrowser(BrowserUrl.Login);
                    break;
            }
        }

        private void HandleErrorResponse(string url, INormalHttpResponse response)
        {
            // A null response returns before anything is logged.
            if (response == null)
            {
                return;
            }
            Log.Error(url + " error: Errno:{0} Error:{1}", (int)response.Errno, response.Error);
            switch (response.Errno)
            {
                case ErrorCode.RequestTooOld:
                    // 客户端系统时间不正确，设置时间差
                    SyncServerTime(response.ServerTime);
                    break;
                case ErrorCode.UserKickOff:
                    SetStatusKickoff();
                    break;
                case ErrorCode.UserLocked:
                    ApplyStatus(Status.Locked);
                    break;
                case ErrorCode.VersionTooLow:
                    // 当前版本和服务器配置不兼容
                    ApplyStatus(Status.VersionTooLow);
                    break;
                default:
                    break;
            }
        }

        private void SetStatusKickoff()
        {
            ApplyStatus(Status.Kickoff);
        }

        private static void SyncServerTimeFromText(string serverTime)
        {
            // Text that does not parse as an int is ignored and no offset is set.
            if (int.TryParse(serverTime, out int timestamp))
            {
                ApiClient.N7CUDO81j(timestamp - UnixTimeStampHelper.GetUnixTimeStampNow());
            }
        }

        private static void SyncServerTime(int serverTime)
        {
            ApiClient.N7CUDO81j(serverTime - UnixTimeStampHelper.GetUnixTimeStampNow());
        }

        private void RaiseBrowserRequest(BrowserUrl urlType, string url, Dictionary<string, string> headers = null)
        {
            // When the caller passes no headers, a one-entry dictionary carrying
            // authorizationHeader is used; supplied headers replace it completely rather than
            // being merged.
            if (headers == null)
            {
                headers = new Dictionary<string, string>
                {
                    { ResourceLookup.StringTable.QFEZrpFIZW(132), authorizationHeader }
                };
            }

            var browserUrlModel = new BrowserUrlModel { Type = urlType, Url = url, Headers = headers };
            browserUrlChangedHandler?.Invoke(this, new EventArgs<BrowserUrlModel>(browserUrlModel));
        }

        protected virtual void CloseLocalBrowser(BrowserUrl urlType)
        {
            // Only Type is set on the model; Url and Headers are left at their defaults.
            browserUrlRequestedHandler?.Invoke(this, new EventArgs<BrowserUrlModel>(new BrowserUrlModel { Type = urlType }));
        }

        public void Login()
        {
            // Does nothing unless the session is Ready and not already logged in.
            if (!IsReady || IsLogin)
            {
                return;
            }

            OpenLoginPage();
        }

        private void OpenLoginPage()
        {
            // A fresh session GUID is generated before the login URL is built.
            GenerateSessionGuid();
            string url = ApiClient.UF1luovR8(vAJNT6JlYD, string.Format(ResourceLookup.StringTable.QFEZrpFIZW(532), UserId));
            RaiseBrowserRequest(BrowserUrl.Login, url, null);
        }

        public void EditUserInfo()
        {
            // Silently does nothing when not logged in or when vAJNT6JlYD is null.
            if (IsLogin && vAJNT6JlYD != null)
            {
                var url = ApiClient.UF1luovR8(vAJNT6JlYD, ResourceLookup.StringTable.QFEZrpFIZW(610));
                RaiseBrowserRequest(BrowserUrl.EditUserInfo, url, null);
            }
        }

        public event EventHandler<EventArgs<PremiumUpgradedTopicBody>> PremiumUpgraded
        {
            add { premiumUpgradedHandler += value; }
            remove { premiumUpgradedHandler -= value; }
        }

        public event EventHandler<EventArgs<BulletinTopicBody>> BulletinRecived
        {
            add { bulletinHandler += value; }
            remove { bulletinHandler -= value; }
        }

        #region poll

        private void StartTopicListener()
        {
            // Same restart pattern as Open: any running heartbeat or leftover token source is
            // stopped before a new one is created.
            if (topicTask != null && !topicTask.IsCompleted || topicCancellation != null)
            {
                StopTopicListener();
            }

            topicCancellation = new CancellationTokenSource();
            var token = topicCancellation.Token;

            topicTask = Task.Run(() => RunHeartbeatAsync(token), token);
        }

        private void StopTopicListener()
        {
            // The token source is cancelled and disposed, but topicTask is not awaited, so the
            // heartbeat may still be finishing when this returns.
            topicCancellation?.Cancel();
            topicCancellation?.Dispose();
            topicCancellation = null;
        }

        #endregion poll

        #region network monitor

        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            // The current filtered interface descriptions are compared with allowedHosts, the list
            // saved at the last change.
            List<string> networkInterfaceNames = GetNetworkInterfaceNames().ToList();
            var afterCount = networkInterfaceNames.Count();
            var count = allowedHosts.Count();
            bool canRetry = false;
            // A different count means the adapter set changed.
            if (afterCount != count)
            {
                canRetry = true;
            }
            else
            {
                if (afterCount > count)
                {
                    if (networkInterfaceNames.Except(allowedHosts).ToList().Count() > 0)
                    {
                        canRetry = true;
                    }
                }
                else
                {
                    // With equal counts, a change is detected when any previously saved
                    // description is missing now; for example {A, B} before and {A, C} after
                    // leaves {B}, so a retry happens.
                    if (Enumerable.ToList(allowedHosts.Except(networkInterfaceNames)).Count() > 0)
                    {
                        canRetry = true;
                    }
                }
            }
            if (canRetry)
            {
                // The new list is stored before re-evaluating availability, so the next event
                // compares against it.
                allowedHosts = networkInterfaceNames;
                var isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
                SetNetworkAvailable(isNetworkAvailable);
            }
        }

        private static IEnumerable<string> GetNetworkInterfaceNames()
        {
            // Returns adapter descriptions, not names, skipping any whose description contains
            // "Virtual" or "Loopback" (a case-sensitive match).
            return from n in NetworkInterface.GetAllNetworkInterfaces()
                   where !(n.Description.Contains("Virtual") || n.Description.Contains("Loopback"))
                   select n.Description;
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            SetNetworkAvailable(e.IsAvailable);
        }

        private void SetNetworkAvailable(bool isAvailable)
        {
            if (isAvailable)
            {
                // 恢复网络后，连接尝试连接服务器
                Open();
            }
            else
            {
                // 断开连接循环跳过网络延迟
                ApplyStatus(Status.NoNetwork);
                Close();
            }
        }

        /// <summary>
        ///     查询服务端连接状态
        /// </summary>
        public async Task<bool> Ping()
        {
            // Delegates to the Ping overload with null and only counts a response whose Result
            // equals the numeric value of Status.Ready.
            var ping = await Ping(null);
            return ping != null && ping.Result == (int)Status.Ready;
        }

        #endregion network monitor

        #region registry monitor

        private void InitializeRegistryMonitor()
        {
            // Watches a key under HKEY_CURRENT_USER, filtered to value changes.
            registryMonitor = new RegistryMonitor(RegistryHive.CurrentUser, ResourceLookup.StringTable.QFEZrpFIZW(634))
            {
                RegChangeNotifyFilter = RegChangeNotifyFilter.Value
            };
            // The current proxy values are stored before the handler is attached and the monitor
            // started, so they are already set when the first RegChanged event can arrive.
            LastProxyConfigUrl = ReadProxyConfigUrl();
            LastProxyCode = ReadProxyCode();
            registryMonitor.RegChanged += OnRegistryChanged;
            registryMonitor.Start();
        }

        #endregion registry monitor
    }
}
