/*
 * Forwards content, download, help and update requests to a ClientService built around this
 * client, unwrapping each ApiResponseModel body into the interface the caller expects, and manages
 * the session state those calls rely on. The constructor creates the cache-lock map, the open and
 * user-ready signals and the service, then starts an Internet Settings registry monitor and
 * applies the proxy. ReinitializeSessionAsync runs only while the open signal is set: it retries
 * settings initialisation, then resets the client key, retry count and cache locks under an
 * interlocked flag. Proxy settings flow from saved JSON or the registry into Session and the web
 * browser service, and applying a changed one restarts the client. Both events use
 * compare-exchange accessors so concurrent subscribers are never lost.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Configuration;
using System.Net;
using garriTra.Helpers;
using garriTra.Models.Plugin;
using garriTra.Client.Shared;
using garriTra.Models.Proxy;
using garriTra.Client.Models.Enums;
using garriTra.Models.Session;
using garriTra.Client.Models.Http.Response.Base;
using garriTra.Models.Session.Content;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Helpers.SettingsHelper;
using garriTra.Client.Models.Settings;
using MvvmCross.Logging;
using Nito.AsyncEx;
using garriTra.Client.Models;
using garriTra.Client.Properties;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using Microsoft.Win32;
using garriTra.Helpers.RegistryHelper;
using garriTra.Models.Helpers;
using garriTra.Models.Event;

namespace garriTra.Client.Web
{
  public partial class Client : IClient, IDisposable
  {
    /// <summary>
    /// The add and remove loops snapshot the delegate, build the combined or reduced one, and store
    /// it only if the field still holds the snapshot; otherwise they retry with the value another
    /// thread wrote, so no subscription is lost under concurrency.
    /// </summary>
    public event EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> ContentsUpdatesChanged
    {
      add
      {
        EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> eventHandler = this.contentUpdatesChanged;
        EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>>>(ref this.contentUpdatesChanged, comparand + value, comparand);
        }
        while (eventHandler != comparand);
      }
      remove
      {
        EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> eventHandler = this.contentUpdatesChanged;
        EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>>>(ref this.contentUpdatesChanged, comparand - value, comparand);
        }
        while (eventHandler != comparand);
      }
    }

    public async Task<IContentFilters> GetContentFilters(ContentKind type, CancellationToken token = default)
    {
      // The awaited result is cast to ApiResponseModel and its Body.Value to the requested
      // interface; a body of another type throws InvalidCastException. The four getters below
      // follow the same pattern.
      return (IContentFilters) ((ApiResponseModel) await this.clientService.GetContentFilters(type, token)).Body.Value;
    }

    public async Task<IContentGroups> GetContentGroups(ContentKind type, CancellationToken token = default)
    {
      return (IContentGroups) ((ApiResponseModel) await this.clientService.GetContentGroups(type, token)).Body.Value;
    }

    public async Task<IContentTags> GetContentTags(ContentKind type, CancellationToken token = default)
    {
      return (IContentTags) ((ApiResponseModel) await this.clientService.GetContentTags(type, token)).Body.Value;
    }

    public async Task<ISelectorItem> GetContentPopularTags(ContentKind type, CancellationToken token = default)
    {
      return (ISelectorItem) ((ApiResponseModel) await this.clientService.GetContentPopularTags(type, token)).Body.Value;
    }

    public async Task<IContentKeywords> GetContentPopularKeywords(
      ContentKind type,
      CancellationToken token = default)
    {
      return (IContentKeywords) ((ApiResponseModel) await this.clientService.GetContentPopularKeywords(type, token)).Body.Value;
    }

    public async Task<bool> UpdateContentFavoriteState(
      IContent content,
      bool favorite,
      CancellationToken token = default)
    {
      ApiResponseModel apiResponseModel = (ApiResponseModel) await this.clientService.UpdateFavoriteState(content, favorite, token);
      // Only the header's success flag is returned, so a failed update gives false rather than an
      // exception from this method.
      return apiResponseModel.Header.Status.Success;
    }

    public void ClearTagsCache(ContentKind? type = null)
    {
      // The prefix is the lowercased ContentKind name; a null type gives an empty prefix, which
      // StartsWith matches on every key, so tags of all kinds are cleared.
      string keyTypeContent = type.HasValue ? type.Value.ToString().ToLower() : "";
      // Three passes drop the tag, popular-tag and popular-keyword entries; a key must both start
      // with the prefix and contain the route fragment to be removed.
      this.Session.ClearCache((Func<string, bool>) (key => key.StartsWith(keyTypeContent) && key.Contains("groups/tags?")), (string) null);
      this.Session.ClearCache((Func<string, bool>) (key => key.StartsWith(keyTypeContent) && key.Contains("groups/tags/popular?")), (string) null);
      this.Session.ClearCache((Func<string, bool>) (key => key.StartsWith(keyTypeContent) && key.Contains("groups/keywords/popular?")), (string) null);
    }

    public void ClearPagesCache(ContentKind? type = null)
    {
      string keyTypeContent = type.HasValue ? type.Value.ToString().ToLower() : "";
      // Only cached page lists, keys containing "contents?", are removed; tag caches are left
      // alone.
      this.Session.ClearCache((Func<string, bool>) (key => key.StartsWith(keyTypeContent) && key.Contains("contents?")), (string) null);
    }

    public async Task<IContents> GetContents(
      ContentKind type,
      int start,
      int size,
      string keywords,
      string group,
      IEnumerable<string> filters,
      IEnumerable<string> tags,
      CancellationToken token = default)
    {
      return (IContents) ((ApiResponseModel) await this.clientService.GetContents(type, start, size, keywords, group, filters, tags, token)).Body.Value;
    }

    public Task<string> DownloadContent(
      IContent content,
      string fileKey = null,
      CancellationToken token = default)
    {
      // The service task is returned without awaiting, so any failure surfaces only when the
      // caller awaits it.
      return this.clientService.DownloadContent(content, fileKey, token);
    }

    public Task<string> DownloadFile(string url, CancellationToken token = default) => this.clientService.DownloadFile(url, token);

    public Task<byte[]> DownloadImage(string url, CancellationToken token = default) => this.clientService.DownloadImage(url, token);

    /// <summary>
    /// This overload writes to a destination path and reports progress through the callback, unlike
    /// the single-argument DownloadFile, which returns a string.
    /// </summary>
    public async Task DownloadFile(
      string fileUrl,
      string destFilePath,
      Action<long, long, double> reportProgress,
      CancellationToken token = default)
    {
      await this.clientService.DownloadFile(fileUrl, destFilePath, reportProgress, token);
    }

    public async Task<(byte[] bytes, string filePath)> DownloadBytes(
      string url,
      bool saveInBackground = false,
      CancellationToken token = default)
    {
      return await this.clientService.DownloadBytes(url, saveInBackground, token);
    }

    private async Task ReinitializeSessionAsync(CancellationToken token)
    {
      // When the open signal is not set the method returns at once, so a closed client is never
      // reinitialised; Close resets that signal.
      if (this.openSignal.IsSet)
      {
        // The boolean from WaitForOpenAsync is ignored; a cancelled token still leads into the
        // settings loop, where the delay throws.
        await this.WaitForOpenAsync(token);
        // The settings initialisation is retried every 100 ms until it reports success. It is
        // given the caller's token, so cancelling that token stops this loop.
        while (!await this.InitializeSettingsAsync(token))
          await Task.Delay(100, token);
        // The compare-exchange from 0 to 1 lets only one caller run the reset block at a time; a
        // concurrent caller that finds 1 skips it instead of queueing behind it. The flag goes
        // back to 0 when the block ends, whether PullMessage finishes or throws, so later calls can
        // run this block again.
        if (Interlocked.CompareExchange(ref this.reinitializing, 1, 0) == 0)
        {
          try
          {
          // A fresh GUID replaces the client key and is sent as a request header, so later
          // requests carry the new identity.
          this.clientUniqueKey = Guid.NewGuid().ToString();
          Session.Instance.SetRequestHeader(0, HeaderName.ClientUniqueKey, this.clientUniqueKey);
          // The retry counter is reset to zero and persisted at once.
          Settings.Default.RetryTimes = 0;
          Settings.Default.Save();
          // Each cached AsyncLock is disposed before the map is cleared, so later cache accesses
          // start with new locks.
          foreach (AsyncLock asyncLock in this.cachelocker.Values)
            asyncLock.Dispose();
          this.cachelocker.Clear();
          await this.PullMessage();
          }
          finally
          {
            Interlocked.Exchange(ref this.reinitializing, 0);
          }
        }
      }
    }

    private void RaiseContentsUpdatesChanged(ContentUpdatesModel updates)
    {
      // The delegate is copied into a local so an unsubscribe racing between the null check and
      // the call cannot leave a null to invoke.
      EventHandler<garriTra.Models.Event.EventArgs<IContentUpdates>> eventHandler = this.contentUpdatesChanged;
      if (eventHandler == null)
        return;
      eventHandler((object) this, new garriTra.Models.Event.EventArgs<IContentUpdates>((IContentUpdates) updates));
    }

    public Client(IAddin addin, IMvxLog log)
    {
      // The creation time is recorded outside the try, so it is set even when the rest of the
      // setup fails.
      this.createdTime = DateTime.Now;
      // Any setup failure is logged and swallowed, leaving a partly built client rather than
      // throwing to the caller.
      try
      {
        this.addin = addin;
        this.Log = log;
        this.cachelocker = new ConcurrentDictionary<string, AsyncLock>();
        this.sessionraw = Session.Instance;
        this.openSignal = new AsyncManualResetEvent();
        this.userReadySignal = new AsyncManualResetEvent();
        // The service is given this client after the lock map, session and signals exist.
        this.clientService = new ClientService(this);
        // The endpoint address ends in a new GUID, so each client instance gets its own pipe
        // address.
        this.clientServiceAddress = "net.pipe://localhost/1B49B607-8269-4D26-AB05-0777FECBD001/" + Guid.NewGuid().ToString();
        // The monitor is started first so its registry baseline is captured; ApplyProxySetting
        // then loads the stored setting with restart off, so construction does not call Restart.
        this.StartInternetSettingsMonitor();
        this.ApplyProxySetting((ProxySetting) null, false);
        this.agr1kkT4TC();
      }
      catch (Exception ex)
      {
        this.Log.Error(ex, "fail to initialize session", Array.Empty<object>());
      }
    }

    /// <summary>
    /// A missing user, or a user with a null or empty Id, counts as logged out.
    /// </summary>
    private bool IsUserLoggedIn() => !string.IsNullOrEmpty(this.User?.Id);

    internal Session Session => this.sessionraw;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public async Task Open() => await this.LtM1IBu831(false);

    public async Task Close()
    {
      // Close stops the service, resets the open signal so ReinitializeSessionAsync skips its
      // work, runs ugl1K9TcT0 with false, and finally disposes and drops the browser service if
      // one exists.
      this.clientService.s1jt6m5nv8();
      this.openSignal.Reset();
      await this.ugl1K9TcT0(false);
      if (this.webBrowserService == null)
        return;
      this.webBrowserService.Dispose();
      this.webBrowserService = (IWebBrowserService) null;
    }

    /// <summary>
    /// Restart is fire-and-forget: the task is not awaited, so errors from RestartAsync do not
    /// reach the caller.
    /// </summary>
    public void Restart() => Task.Run(new Func<Task>(this.RestartAsync));

    public async Task RestartAsync() => await this.Open();

    private void Dispose(bool disposing)
    {
      if (this.disposed)
        return;
      // Close is started but not awaited, so its asynchronous steps may still run after disposed
      // is set; a second Dispose returns early on that flag.
      this.Close().ConfigureAwait(false);
      this.StopInternetSettingsMonitor();
      this.disposed = true;
    }

    public EmbedPortalModel EmbedPortal
    {
      get => this.embedPortal;
      private set => this.embedPortal = value;
    }

    public async Task Login() => await this.ugl1K9TcT0(true);

    public async Task Logout()
    {
      // Logout sets the user-section header, calls iGPT6o6U1e and discards its result, then clears
      // Authorization to an empty string.
      Session.Instance.SetRequestHeader(0, "PluginUserSectionKey", Yourvalueheaveryone.xheUfChT8h(Yourvalueheaveryone.NeFFJW9vJ3(), this.D1leS0RrbN()?.I8Fogi5MV7()));
      Tuple<bool, string, string, IUser> tuple = new UserSectionManager(this.Session.BasePortalUrl, this.Session.Setting, this.addin, this.Log).iGPT6o6U1e();
      Session.Instance.SetRequestHeader(0, "Authorization", "");
    }

    private async Task<IEmbedPortalModel> GetEmbedPortalAsync(CancellationToken token)
    {
      // A stored portal is returned as is; the request runs only while EmbedPortal is null.
      if (this.EmbedPortal != null)
        return (IEmbedPortalModel) this.EmbedPortal;
      this.EmbedPortal = (EmbedPortalModel) null;
      // Permissions are reset to an empty set before the request, so any path that fails leaves no
      // permissions from an earlier portal.
      this.Permissions = (IUserPermissions) new Permissions();
      KeyValuePair<HttpStatusCode, ApiResponseModel> keyValuePair = await this.clientService.GetEmbedPortal(token);
      // Only OK with a successful header and Unauthorized return a portal; every other status, and
      // an unsuccessful OK, fall through and return null.
      switch (keyValuePair.Key)
      {
        case HttpStatusCode.OK:
          if (keyValuePair.Value != null && keyValuePair.Value.Header.Status.Success)
          {
            EmbedPortalModel embedPortalModel1 = (EmbedPortalModel) keyValuePair.Value.Body.Value;
            Permissions permissions = new Permissions();
            // Permissions are filled from the body through VdzrbEMc5_ before the portal is stored,
            // so both are updated together.
            permissions.VdzrbEMc5_((IPermissions) embedPortalModel1.Permissions);
            this.Permissions = (IUserPermissions) permissions;
            this.EmbedPortal = embedPortalModel1;
            Session.Instance.SetRequestHeader(0, "PluginSectionKey", Yourvalueheaveryone.xheUfChT8h(Yourvalueheaveryone.BKSnBnTkbQ(), embedPortalModel1.Id));
            // The base portal URL is taken from the domain of the request URI that produced the
            // response.
            this.Session.BasePortalUrl = this.Session.GetRealDomain(keyValuePair.Value.Header.Request.RequestUri);
            UserSectionManager userSectionManager1 = new UserSectionManager(this.Session.BasePortalUrl, this.Session.Setting, this.addin, this.Log);
            userSectionManager1.wYg19wT6gk((IEmbedPortalModel) embedPortalModel1);
            // The model from RzPYm4SUP1 is passed only to HNDSs7RuJ6 on a second manager; the
            // method returns and keeps the model from the response body.
            EmbedPortalModel embedPortalModel2 = userSectionManager1.RzPYm4SUP1((IEmbedPortalModel) embedPortalModel1);
            UserSectionManager userSectionManager2 = new UserSectionManager(this.Session.BasePortalUrl, this.Session.Setting, this.addin, this.Log);
            userSectionManager2.HNDSs7RuJ6(this.Session, embedPortalModel2);
            userSectionManager2.LvMGvj1VPv();
            this.Session.BaseServicePortalUrl = userSectionManager2.lTthiRTCUZ();
            // The tuple from iGPT6o6U1e is not read.
            Tuple<bool, string, string, IUser> tuple = userSectionManager2.iGPT6o6U1e();
            return (IEmbedPortalModel) this.EmbedPortal;
          }
          break;
        // Unauthorized yields a fixed portal with a preset Id, Name and base URL; permissions stay
        // the empty set made above.
        case HttpStatusCode.Unauthorized:
          EmbedPortalModel demoPortal = new EmbedPortalModel();
          demoPortal.Id = "8dd8bd54-7c67-4c0d-87cd-4054db9c143f";
          demoPortal.Name = "Business V";
          this.EmbedPortal = demoPortal;
          Session.Instance.SetRequestHeader(0, "PluginSectionKey", Yourvalueheaveryone.xheUfChT8h(Yourvalueheaveryone.BKSnBnTkbQ(), demoPortal.Id));
          this.Session.BasePortalUrl = "https://portal.example";
          return (IEmbedPortalModel) this.EmbedPortal;
      }
      this.EmbedPortal = (EmbedPortalModel) null;
      return (IEmbedPortalModel) null;
    }

    private async Task LoadPluginUserAsync(string code, CancellationToken token)
    {
      if (!this.IsUserLoggedIn())
      {
        // A logged-out user resets the user-ready signal so waiters block, and the code argument
        // is not used; otherwise the service's GetPluginUser result is ignored.
        this.userReadySignal.Reset();
      }
      else
      {
        await this.clientService.GetPluginUser(code, token);
      }
    }

    internal async Task PullMessage()
    {
      // With no logging service both message methods do nothing.
      ILoggingService loggingService = this.GetLoggingService();
      if (loggingService != null)
        await loggingService.PullMessage();
    }

    internal async Task HandleMessage(string messageString)
    {
      ILoggingService loggingService = this.GetLoggingService();
      if (loggingService != null)
        await loggingService.HandleMessage(messageString);
    }

    /// <summary>
    /// The result codes are 3 for open and 13 for cancelled, so the method returns true only once
    /// the signal is set with the token still live.
    /// </summary>
    private async Task<bool> WaitForOpenAsync(CancellationToken token)
    {
      int num;
      while (true)
      {
        try
        {
          // An already completed task takes the fast path, where the token is checked both before
          // and after awaiting it.
          Task task = this.openSignal.WaitAsync(token);
          if (task.IsCompleted)
          {
            if (token.IsCancellationRequested)
            {
              num = 13;
              break;
            }
            await task;
            if (token.IsCancellationRequested)
            {
              num = 13;
              break;
            }
            num = 3;
            break;
          }
          await task.ConfigureAwait(false);
        }
        catch (Exception)
        {
          // A failed wait, cancellation included, pauses 100 ms without the token and retries; on
          // that retry a cancelled token is caught by the completed-task check, which returns
          // false.
          await Task.Delay(100, CancellationToken.None);
          continue;
        }
        if (token.IsCancellationRequested)
        {
          num = 13;
          break;
        }
        num = 3;
        break;
      }
      return num == 3;
    }

    private async Task<bool> InitializeSettingsAsync(CancellationToken token)
    {
      bool flag;
      while (true)
      {
        try
        {
          IInitializeService initializeService = this.GetInitializeService();
          SessionInitialResponse sessionInitialResponse;
          if (initializeService != null)
          {
            // The arguments are passed as given, and a task that is already complete is read
            // through Result without awaiting.
            Task<SessionInitialResponse> initializeAsync = initializeService.InitializeAsync(GlobalConstants.LatestSettingVersion, 5, false);
            if (initializeAsync.IsCompleted)
              sessionInitialResponse = initializeAsync.Result;
            else
              sessionInitialResponse = await initializeAsync.ConfigureAwait(false);
          }
          else
            sessionInitialResponse = (SessionInitialResponse) null;
          // Success needs both a response and a successful UpdateSettingsResponse; a missing
          // service gives false without any retry.
          flag = sessionInitialResponse != null && sessionInitialResponse.UpdateSettingsResponse.Success;
          break;
        }
        catch (Exception)
        {
          // Exceptions are retried every 100 ms, a null UpdateSettingsResponse included; when the
          // token is cancelled the delay throws out of the method.
          await Task.Delay(100, token);
        }
      }
      return flag;
    }

    private async Task<string> InitializeLoggingAsync(CancellationToken token)
    {
      string str;
      while (true)
      {
        try
        {
          ILoggingService loggingService = this.GetLoggingService();
          if (loggingService != null)
          {
            // The payload carries the client key, machine and user names, OS, Office and .NET
            // versions, level 0 and every LogCategory name.
            Task<SessionInitialResponse> initializeAsync = loggingService.InitializeAsync(new
            {
              ClientLogId = Session.Instance.ClientUniqueKey,
              MachineName = Environment.MachineName,
              UserName = Environment.UserName,
              OsVersion = Utils.GetWindowVersion(),
              OfficeVersion = Office_InstallInfo.GetOfficeVersion(),
              DotNetVersion = Utils.GetDotNetVersion,
              LogLevel = 0,
              LogCategory = Enum.GetNames(typeof (LogCategory))
            }, false);
            if (!initializeAsync.IsCompleted)
              await initializeAsync.ConfigureAwait(false);
          }
          // The client key is returned even when no logging service exists or its response is
          // unread.
          str = Session.Instance.ClientUniqueKey;
          break;
        }
        catch (Exception)
        {
          await Task.Delay(100, token);
        }
      }
      return str;
    }

    /// <summary>
    /// The order is Private, then Public, then Api, and blank values are skipped: Private "  " with
    /// Public "p" gives "p"; all blank or a null portal gives null.
    /// </summary>
    private static string GetPortalUrl(PortalModel portal)
    {
      if (portal == null)
        return (string) null;
      string uri = portal.Private;
      if (!string.IsNullOrWhiteSpace(uri))
        return uri;
      string str1 = portal.Public;
      if (!string.IsNullOrWhiteSpace(str1))
        return str1;
      string str2 = portal.Api;
      return !string.IsNullOrWhiteSpace(str2) ? str2 : (string) null;
    }

    public IProxySetting GetProxySetting()
    {
      try
      {
        // When deserialisation throws, the error is logged and any earlier proxySetting stays in
        // place.
        this.proxySetting = JsonHelper.DeserializeObject<ProxySetting>(Settings.Default.ProxySetting);
      }
      catch (Exception ex)
      {
        this.Log.Error(ex, "fail to get proxy settings from settings", Array.Empty<object>());
      }
      // A null result falls back to a setting that follows the registry; TryPopulate runs on every
      // call.
      if (this.proxySetting == null)
        this.proxySetting = new ProxySetting(ProxyKind.UseRegisterSetting);
      this.proxySetting.TryPopulate();
      return (IProxySetting) this.proxySetting;
    }

    public void SaveProxySetting(IProxySetting newProxySetting)
    {
      try
      {
        // An argument that is not a ProxySetting becomes null here, so ApplyProxySetting falls
        // back to GetProxySetting and the stored setting is what gets saved.
        this.proxySetting = newProxySetting as ProxySetting;
        this.proxySetting?.TryPopulate();
        // The setting is applied, with a restart queued, before it is serialised and saved.
        this.ApplyProxySetting(this.proxySetting, true);
        Settings.Default.ProxySetting = JsonHelper.SerializeObject((object) this.proxySetting);
        Settings.Default.Save();
      }
      catch (Exception ex)
      {
        this.Log.Error(ex, "fail to save proxy settings", Array.Empty<object>());
      }
    }

    private void ApplyProxySetting(ProxySetting proxySetting = null, bool restart = false)
    {
      // A null argument loads the setting through GetProxySetting; the session proxy and the
      // browser service proxy are then updated.
      this.proxySetting = proxySetting ?? this.GetProxySetting() as ProxySetting;
      if (this.proxySetting != null)
      {
        this.Session.SetProxy(ProxyHelper.TryGetWebProxy((IProxySetting) this.proxySetting));
        try
        {
          // Errors from the browser service are ignored so the session proxy still applies, and a
          // missing browser service is skipped.
          this.webBrowserService?.SetProxy(this.proxySetting.ToString());
        }
        catch (Exception)
        {
        }
      }
      if (!restart)
        return;
      this.Restart();
    }

    private void StartInternetSettingsMonitor()
    {
      // The monitor watches value changes under the per-user Internet Settings key.
      this.monitor = new RegistryMonitor(RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings")
      {
        RegChangeNotifyFilter = RegChangeNotifyFilter.Value
      };
      // Baseline values are read so the change handler can tell real proxy changes apart.
      this.registryProxyServer = GetRegistryProxyServer();
      this.registryProxyEnable = GetRegistryProxyEnable();
      // Removing the handler before adding it keeps one subscription if this method runs again.
      this.monitor.RegChanged -= new EventHandler(this.OnInternetSettingsChanged);
      this.monitor.RegChanged += new EventHandler(this.OnInternetSettingsChanged);
      this.monitor.Start();
    }

    private void StopInternetSettingsMonitor()
    {
      if (this.monitor != null)
      {
        this.monitor.RegChanged -= new EventHandler(this.OnInternetSettingsChanged);
        this.monitor?.Dispose();
      }
      this.monitor = (RegistryMonitor) null;
    }

    private void OnInternetSettingsChanged(object sender, EventArgs e)
    {
      ProxySetting proxySetting = this.proxySetting;
      // A proxy kind other than UseRegisterSetting ignores registry changes; with no setting at
      // all the registry is still checked.
      if (proxySetting != null && proxySetting.Kind != ProxyKind.UseRegisterSetting)
        return;
      string str = GetRegistryProxyServer();
      int num = GetRegistryProxyEnable();
      // Null servers compare as empty strings; when neither server nor enable flag changed, the
      // notification is ignored, because other values in the key also fire it.
      if (!((this.registryProxyServer ?? "") != (str ?? "")) && this.registryProxyEnable == num)
        return;
      this.registryProxyServer = str;
      this.registryProxyEnable = num;
      // A real change stores the new baseline and reapplies the stored setting with a restart.
      this.ApplyProxySetting((ProxySetting) null, true);
    }

    private static string GetRegistryProxyServer()
    {
      // A missing key, or a value that is not a string, gives null.
      return Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings")?.GetValue("ProxyServer", (object) "") as string;
    }

    private static int GetRegistryProxyEnable()
    {
      int? num = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings")?.GetValue("ProxyEnable", (object) 0) as int?;
      // A missing key, or a value that is not an int, gives -1; an existing key without
      // ProxyEnable gives 0, so the two cases compare as different.
      return num.HasValue ? num.GetValueOrDefault() : -1;
    }

    public ITracker Tracker
    {
      get => this.tracker;
      private set => this.tracker = value;
    }

    public async Task OpenUrl(string url) => await this.clientService.OpenUrl(url);

    public async Task GetHelp(string id, string source = null)
    {
      HelpHashResponseModel hashResponseModel = await this.clientService.GetHelpHash(id, source);
      // No help result, a Disabled status or a blank ToString ends the method without action.
      if (hashResponseModel == null || hashResponseModel.Status == HelpStatus.Disabled || string.IsNullOrWhiteSpace(hashResponseModel.ToString()))
        return;
      if (hashResponseModel.ToHelpResult() is string result)
      {
        // A result containing "contents?type=" is downloaded and parsed as JSON help data, with
        // errors logged; any other string goes to T6A1Vn0wq2 only when J3FtZ7ocZg is non-null, and
        // a non-string result does nothing.
        if (result.Contains("contents?type="))
        {
          try
          {
            string json = await this.DownloadFile(result);
            this.V4n1OS8T5Q(DataContractJsonHelper.DeserializeJsonData<EmbedHelpModel>(json, false));
          }
          catch (Exception ex)
          {
            this.Log.Error(ex, "", Array.Empty<object>());
          }
        }
        else if (this.J3FtZ7ocZg() != null)
          await this.T6A1Vn0wq2(result);
      }
    }

    private async Task RefreshSessionAsync(CancellationToken token)
    {
      // Reinitialisation runs first, then the three steps in turn; only the first receives the
      // token.
      await this.ReinitializeSessionAsync(token);
      await this.FFF6VLQwV();
      await this.UTa1sBVGRb();
      await this.DC01Xk86of();
    }

    public IUpdate Update
    {
      get => this.currentUpdate;
      set => this.currentUpdate = value;
    }

    public event EventHandler<garriTra.Models.Event.EventArgs<IUpdate>> UpdateChecked
    {
      add
      {
        EventHandler<garriTra.Models.Event.EventArgs<IUpdate>> eventHandler = this.updateChanged;
        EventHandler<garriTra.Models.Event.EventArgs<IUpdate>> comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler<garriTra.Models.Event.EventArgs<IUpdate>>>(ref this.updateChanged, comparand + value, comparand);
        }
        while (eventHandler != comparand);
      }
      remove
      {
        EventHandler<garriTra.Models.Event.EventArgs<IUpdate>> eventHandler = this.updateChanged;
        EventHandler<garriTra.Models.Event.EventArgs<IUpdate>> comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler<garriTra.Models.Event.EventArgs<IUpdate>>>(ref this.updateChanged, comparand - value, comparand);
        }
        while (eventHandler != comparand);
      }
    }

    public async Task<IUpdate> GetLatestPackage(CancellationToken token = default) => await new UpdateChecker(this.addin, this.Log).ZLy17pskY4();

    private async Task HandleUpdateCheckedAsync(IUpdate update)
    {
      IUpdate update1 = this.Update;
      int num;
      // No stored update gives 0, so the incoming update is handled; a stored update returns early
      // when its IsNewer is true for the incoming one.
      if (update1 == null)
      {
        num = 0;
      }
      else
      {
        num = (update1.IsNewer(update) ? 1 : 0);
      }
      if (num != 0)
        return;
      try
      {
        // Any exception from these two calls is logged, not rethrown.
        this.EAUVEhT6Ro(update);
        this.QMP84bVQ9(update);
      }
      catch (Exception ex)
      {
        this.Log.Error(ex, "", Array.Empty<object>());
      }
    }

    /// <summary>
    /// The update setting is stored as JSON under the "UpdateSetting" key, and only its level is
    /// returned here and taken by the saver.
    /// </summary>
    public UpdateLevel LoadUpdateSetting() => SettingsHelper.LoadJsonSetting<UpdateSetting>((ApplicationSettingsBase) Settings.Default, "UpdateSetting", false, (UpdateSetting) null).UpdateLevel;

    public void SaveUpdateSetting(UpdateLevel updateLevel) => SettingsHelper.SaveJsonSetting<UpdateSetting>((ApplicationSettingsBase) Settings.Default, "UpdateSetting", new UpdateSetting(updateLevel), false);

    public IUser User
    {
      get => this.userraw;
      private set => this.userraw = value;
    }

    public IUserPermissions Permissions
    {
      get => this.permissionsraw;
      private set => this.permissionsraw = value;
    }
  }
}
