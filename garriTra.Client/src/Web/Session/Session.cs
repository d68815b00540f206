/*
 * Holds the shared client session: one Instance, built by the private constructor, keeps the auth
 * values, login and connection flags, subscription fields and the delegates behind each public
 * event. Construction subscribes to network availability and address changes, adds a server
 * certificate callback, starts the registry monitor and applies an initial proxy, so all of this
 * runs when Instance is first created. Other parts of the class use these fields, for example
 * GetTopic fills the subscription fields and HandleTopicMessage calls ValidateSessionGuid and the
 * stored handlers. UpdateVersionRecord compares the running product version with the one saved on
 * disk.
 */
using garriTra.Client.Models;
using garriTra.Client.Proxy;
using garriTra.Client.Web.Context;
using garriTra.Client.Web.Net;
using garriTra.Core.Product;
using garriTra.Helpers.EventHelper;
using garriTra.Helpers.RegistryHelper;
using garriTra.Logger;
using garriTra.Models;
using garriTra.Models.Config;
using garriTra.Models.Content;
using garriTra.Models.Request;
using garriTra.Models.Session;
using garriTra.Models.Tag;
using garriTra.Models.Topic;
using garriTra.Models.Topic.Bulletin;
using garriTra.Models.Topic.Event;
using garriTra.Models.Updates;
using garriTra.Models.User;
using garriTra.Validation;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace garriTra.Client.Web.Session
{
    public partial class Session : IDisposable
    {
        /// <summary>
        /// Holds the last recorded product version as plain text; UpdateVersionRecord reads and
        /// rewrites it.
        /// </summary>
        private static readonly string DataFilePath = ApplicationContext.ApplicationDataFolder + @"Version.ini";

        /// <summary>
        /// The per-session guid set by GenerateSessionGuid; a login code from a pushed message is
        /// used only when its state equals this value.
        /// </summary>
        private string UserId;
        private EventHandler<EventArgs<ContentCountModel>> contentCountHandler;
        public static readonly Session Instance = new Session();
        private string userEmail;
        /// <summary>
        /// The constructor sets these two to empty strings, so before login they are sent as empty
        /// rather than null.
        /// </summary>
        private string accessToken;
        private string authorizationHeader;
        private CancellationTokenSource connectionCancellation;
        private string sessionToken;
        private Task backgroundTask;
        private bool connectedFlag;
        private bool readyFlag;
        private bool loggedInFlag;
        private EventHandler<EventArgs<Status>> statusChanged;
        private EventHandler readyHandler;
        private EventHandler loginHandler;
        private EventHandler logoutHandler;
        private EventHandler kickoffHandler;
        private EventHandler offlineHandler;
        private EventHandler lockedHandler;
        private EventHandler<EventArgs<BrowserUrlModel>> browserUrlChangedHandler;
        private EventHandler<EventArgs<BrowserUrlModel>> browserUrlRequestedHandler;
        /// <summary>
        /// These three are written together by GetTopic from a single reply and read together when
        /// pulling and acking.
        /// </summary>
        private string currentTopicName;
        private string currentLanguage;
        private string currentRegion;
        private TopicModel currentTopic;
        private Task topicTask;
        private CancellationTokenSource topicCancellation;
        private EventHandler<EventArgs<PremiumUpgradedTopicBody>> premiumUpgradedHandler;
        private EventHandler<EventArgs<BulletinTopicBody>> bulletinHandler;
        private List<string> allowedHosts;
        private int LastProxyCode;
        private string LastProxyConfigUrl;
        private ProxySetting CurrentProxy;
        private RegistryMonitor registryMonitor;
        private EventHandler<EventArgs<bool>> checkingUpdate;
        private EventHandler<EventArgs<UpdateModel>> checkedUpdate;
        private UserStatusModel currentUserStatus;
        private EventHandler<EventArgs<UserStatusModel>> userStatusChangedHandler;

        /// <summary>
        /// Returns true on first run (no file) or when the running version is newer than the saved
        /// one, and only then writes the running version back. For example, saved 1.2.0 with
        /// running 1.3.0 compares greater than zero, returns true and rewrites the file; an equal
        /// or older running version returns false and leaves the file as it is. A file whose text
        /// does not parse as a version also returns false and is not rewritten.
        /// </summary>
        private static bool UpdateVersionRecord()
        {
            var upgraded = false;
            if (File.Exists(DataFilePath))
            {
                Version lastVer;
                if (Version.TryParse(File.ReadAllText(DataFilePath), out lastVer))
                {
                    upgraded = ProductInfos.Version.CompareTo(lastVer) > 0;
                }
            }
            else
            {
                upgraded = true;
            }
            if (upgraded) File.WriteAllText(DataFilePath, ProductInfos.Version.ToString());
            return upgraded;
        }

        private void GenerateSessionGuid()
        {
            UserId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Plain string equality, so a null state matches only while UserId is still null, before
        /// GenerateSessionGuid has run.
        /// </summary>
        private bool ValidateSessionGuid(string taskGuid)
        {
            return taskGuid == UserId;
        }

        public void UploadConfig()
        {
        }

        public void DownloadConfig()
        {
        }

        public event EventHandler<EventArgs<ContentCountModel>> ConentCountChanged
        {
            add { contentCountHandler += value; }
            remove { contentCountHandler -= value; }
        }

        #region Setup
        /// <summary>
        /// The network and certificate hooks are attached before the registry monitor starts and
        /// before the first ChangeProxy call.
        /// </summary>
        private Session()
        {
            accessToken = string.Empty;
            authorizationHeader = string.Empty;
            connectionCancellation = new CancellationTokenSource();

            // Takes the interface names present when the session is built.
            allowedHosts = GetNetworkInterfaceNames().ToList();

            CurrentProxy = new ProxySetting();
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
            ServicePointManager.ServerCertificateValidationCallback += AcceptAnyCertificate;

            InitializeRegistryMonitor();
            ChangeProxy(null, false);
        }

        /// <summary>
        /// These flags have private setters, so only the session changes them; GetStatus, for
        /// example, sets IsConnected from the server status check.
        /// </summary>
        public bool IsConnected
        {
            get { return connectedFlag; }
            private set { connectedFlag = value; }
        }

        public bool IsReady
        {
            get { return readyFlag; }
            private set { readyFlag = value; }
        }

        public bool IsLogin
        {
            get { return loggedInFlag; }
            private set { loggedInFlag = value; }
        }

        public void Dispose()
        {
            Close();
            StopRegistryWatcher();
        }


        #endregion
        #region 连接状态监控
        /// <summary>
        /// Each event keeps its subscribers in a private delegate field, which the class invokes
        /// directly with a null check, as HandleTopicMessage does for bulletinHandler.
        /// </summary>
        public event EventHandler<EventArgs<Status>> StatusChanged
        {
            add { statusChanged += value; }
            remove { statusChanged -= value; }
        }

        #endregion
        #region 登录登出事件
        public event EventHandler SessionReady
        {
            add { readyHandler += value; }
            remove { readyHandler -= value; }
        }

        public event EventHandler UserLogin
        {
            add { loginHandler += value; }
            remove { loginHandler -= value; }
        }

        public event EventHandler UserLogout
        {
            add { logoutHandler += value; }
            remove { logoutHandler -= value; }
        }

        public event EventHandler UserKickoff
        {
            add { kickoffHandler += value; }
            remove { kickoffHandler -= value; }
        }

        public event EventHandler UserOffline
        {
            add { offlineHandler += value; }
            remove { offlineHandler -= value; }
        }

        public event EventHandler UserLocked
        {
            add { lockedHandler += value; }
            remove { lockedHandler -= value; }
        }
        #endregion
    }
}
