// The members of the one IClient (042's garriTra.Models.Session.IClient and 005's
// garriTra.Models.Client.Session.IClient it derives from) that no version of the class implements,
// written on the client's Request/Upload/Download and the web service's REST paths (the older
// generation's library contents under /api/{type}/..., as its session asked for them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Content;
using garriTra.Models.Event;
using garriTra.Models.Proxy;
using garriTra.Models.Session;
using garriTra.Models.Updates;
using garriTra.Models.Upload;
using garriTra.Models.User.About;
using garriTra.Models.User.Info;
using MvvmCross;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using br = garriTra.Models.Bulletin;
using tag = garriTra.Models.Tag;
using core = garriTra.Models.Client.Session;

namespace garriTra.Client.Web
{
    public partial class Client
    {
        /// <summary>
        /// Backing flag of IsOnline; it starts false, so the first SetOnline(true) raises
        /// IsOnlineChanged.
        /// </summary>
        private bool hasInternet;
        /// <summary>
        /// Holds the handlers of UserChanged, which is reachable only through the
        /// garriTra.Models.Session.IClient interface because the event is implemented explicitly.
        /// </summary>
        private EventHandler<EventArgs<UserModel>> infoUserChanged;

        public event EventHandler<EventArgs<ContentCountModel>> ContentCountChanged;
        public event EventHandler ServerErrorOccurred;
        public event EventHandler VersionTooLowOccurred;
        public event EventHandler UserLoggedIn;
        public event EventHandler UserLoggedOut;
        public event EventHandler UserKickedOff;
        public event EventHandler UserLocked;
        public event EventHandler BindingChanged;
        public event EventHandler<EventArgs<br.ItemModel>> BulletinReceived;
        public event EventHandler<EventArgs<UserModel>> PremiumUpgraded;
        public event EventHandler<EventArgs<garriTra.Models.Updates.UpdateModel>> UpdateChecked;
        public event EventHandler<EventArgs<bool>> IsOnlineChanged;
        public event EventHandler<EventArgs<bool>> RequestCompleted;
        public event EventHandler<EventArgs<bool>> RequestFailed;

        event EventHandler<EventArgs<UserModel>> garriTra.Models.Session.IClient.UserChanged
        {
            add { infoUserChanged += value; }
            remove { infoUserChanged -= value; }
        }

        /// <summary>
        /// The signed-in user as the older generation reads it.
        /// </summary>
        UserModel garriTra.Models.Session.IClient.User =>
            userraw == null ? null : new UserModel(int.TryParse(userraw.Id, out var id) ? id : 0, default, userraw.Profile?.Name,
                userraw.Profile?.Avatar?.Data, default, 0, 0, default, default,
                Enum.TryParse<garriTra.Models.User.UserStatus>(userraw.Status.ToString(), out var status) ? status : default, null);

        /// <summary>
        /// Returns the stored flag only; reading it does not probe the network.
        /// </summary>
        public bool IsOnline => hasInternet;

        /// <summary>
        /// Online follows the session's pipe (opened or failed in Open); a change is raised once.
        /// </summary>
        private bool SetOnline(bool online)
        {
            // Comparing first means repeated calls with the same value raise IsOnlineChanged just
            // once.
            if (hasInternet != online)
            {
                hasInternet = online;
                IsOnlineChanged?.Invoke(this, new EventArgs<bool>(online));
            }
            // The value passed in is returned, so a caller can use the call directly as a
            // condition.
            return online;
        }

        public bool IsLoggedIn => IsSignedIn();

        /// <summary>
        /// Unlike SetOnline, this raises IsOnlineChanged on every call, even when the flag was
        /// already true.
        /// </summary>
        private void OnForceOnline(Task task)
        {
            hasInternet = true;
            IsOnlineChanged?.Invoke(this, new EventArgs<bool>(true));
        }

        /// <summary>
        /// IsBusy is cleared however the given task ended; the task is not inspected.
        /// </summary>
        private void OnForceIdle(Task task)
        {
            IsBusy = false;
        }

        /// <summary>
        /// Connect and Restart are plain aliases of Open and Reconnect.
        /// </summary>
        public Task Connect() => Open();

        public Task Restart() => Reconnect();

        /// <summary>
        /// Both clears run before Restart starts, so the restart begins from the cleared state; the
        /// returned task is the restart's.
        /// </summary>
        public Task Reset()
        {
            ClearUserData();
            ClearAppKey();
            return Restart();
        }

        /// <summary>
        /// Only the stored token in the registry is reset; the session id Session holds in memory
        /// is not touched here.
        /// </summary>
        private void ClearPassword()
        {
            UserTokenManager.Instance.Reset();
        }

        /// <summary>
        /// Read from the registry on each call; the task completes with null when no token is
        /// stored, since Value is null for an empty entry.
        /// </summary>
        public Task<string> GetSession() => Task.FromResult(UserTokenManager.Instance.Value?.SessionId);

        public async Task RefreshSession()
        {
            // The profile is refreshed only when sign-in reports success; a failed sign-in just
            // ends here.
            if (await SignInAsync(CancellationToken.None))
                await RefreshUserProfile(CancellationToken.None, true);
        }

        /// <summary>
        /// Both clears run synchronously, and an already completed task is returned.
        /// </summary>
        public Task ResetSession()
        {
            ClearUserData();
            ClearCache();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The web service's sign-in page for this device, in the browser window (the obfuscated version
        /// shows it with the step that Close runs to hide it), with the pipes the browser screen connects
        /// through: the client's callback service hosted on its address, the relay and the browser process
        /// started; the page's sign-in reaches the client as a pushed SignedIn message with a code, which
        /// the client pulls while the page waits.
        /// </summary>
        public async Task Login()
        {
            // All four starts run before the page is shown; the page's address carries the stored
            // app key as appKey, and GetFullUrl drops that query parameter when the key is null.
            StartClientService();
            StartServer();
            StartWebBrowser();
            StartListenMessage();
            await ShowBrowser(Session.GetFullUrl("/sign-in", new { appKey = AppKeyManager.Instance.Value }).AbsoluteUri);
        }

        public async Task Logout()
        {
            // UserLoggedOut is raised only after logout completes; if logout throws, the event is
            // not raised.
            await logout();
            UserLoggedOut?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The add-in's shut-down: the session closes, the user stays signed in for the next start
        /// (signing out is Logout).
        /// </summary>
        public Task LogoutAsync() => Close();

        public Task WaitLoginCompleteAsync() => _openCompleted.WaitAsync();

        /// <summary>
        /// Passes true as RefreshUserProfile's second argument, as RefreshSession does.
        /// </summary>
        public Task UpdateUserInfo() => RefreshUserProfile(CancellationToken.None, true);

        public void ShowProfileWindow() => ShowMyiSlideWindow();

        /// <summary>
        /// Each call opens a new account window and executes its upgrade command right away.
        /// </summary>
        public void UpgradePremium() => ShowMyiSlideWindow().ProfileViewModel.UpgradePremiumCommand.Execute();

        public void Invite()
        {
            var viewModel = ShowMyiSlideWindow();
            // Switches the newly opened window from its profile page to the invitation page.
            viewModel.CurrentViewModel = viewModel.InvitationViewModel;
        }

        /// <summary>
        /// The account window (profile, accounts, invitations, company), its pages built by the
        /// account screens' container; it opens on the profile page.
        /// </summary>
        private ViewModels.Profile.MyiSlideViewModel ShowMyiSlideWindow()
        {
            // A new view model is built from the global container on every call, so each call gets
            // a separate window with its own state.
            var viewModel = DryIoc.Registrator.New<ViewModels.Profile.MyiSlideViewModel>(garriTra.IoC.GlobalContainer.Instance);
            var window = new Windows.MyiSlideWindow { DataContext = viewModel };
            viewModel.RootControl = window;
            // IsOpen is set after Show and cleared on Closed, so it follows the window's lifetime.
            window.Closed += (sender, args) => viewModel.IsOpen = false;
            window.Show();
            viewModel.IsOpen = true;
            return viewModel;
        }

        /// <summary>
        /// source defaults to null and is passed on unchanged with the id.
        /// </summary>
        public Task GetHelp(string id, string source = null) => DownloadAssetFile(id, source);

        public void CleanUpCache() => ClearCache();

        public void CleanUpLoginInfo() => ClearLogin();

        /// <summary>
        /// The web service decides whether the content may be downloaded (login, premium); null when it refuses.
        /// </summary>
        public async Task<ContentDownloadModel> ValidContent(int contentId, CancellationToken token = default)
        {
            // TimeSpan.Zero keeps Session from caching this GET, so every check asks the service
            // again; a refusal gives null rather than an exception.
            var response = await Request<Response<ContentDownloadModel>>(HttpMethod.Get, "/api/content", new ContentIdModel(contentId), token, TimeSpan.Zero);
            return response.IsSuccessful ? response.Body : null;
        }

        public async Task<string> DownloadContentFile(string fileUrl, Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default)
        {
            var filePath = FileHelper.GetFilePathFromUrl(fileUrl);
            // Downloads when forced, when the file is missing, or when validFile rejects the
            // existing file; with no validFile the comparison is null == false, which is false, so
            // an existing file is kept.
            if (overwrite || !File.Exists(filePath) || validFile?.Invoke(filePath) == false)
            {
                // The target folder may not exist yet; CreateDirectory does nothing when it
                // already does.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                // The progress callback does nothing; only the finished file matters here.
                await Session.Download(fileUrl, filePath, (received, total, percent) => { }, token);
            }
            // The file is checked again after the download; a rejected file gives null but stays
            // on disk.
            return validFile?.Invoke(filePath) == false ? null : filePath;
        }

        public Task<string> DownloadImage(string imageUrl, bool overwrite = false, CancellationToken token = default) =>
            DownloadContentFile(imageUrl, null, overwrite, token);

        /// <summary>
        /// Returns only the file part of DownloadBytes' result, passing false as its second
        /// argument.
        /// </summary>
        private async Task<string> DownloadFile(string url, CancellationToken token) => (await DownloadBytes(url, false, token)).file;

        /// <summary>
        /// received and total are narrowed from long to int for the caller's callback; total stays
        /// 0 when the server sends no length.
        /// </summary>
        public Task DownloadFile(string fileUrl, string destFilePath, Action<int, int, double> reportProgress, CancellationToken token = default) =>
            Session.Download(fileUrl, destFilePath, (received, total, percent) => reportProgress?.Invoke((int) received, (int) total, percent), token);

        public async Task<tag.TagsResponseModel> GetContentTags(ContentType contentType, bool noFilter = false, CancellationToken token = default)
        {
            // The type's name, lower-cased, becomes a path segment: a member named Picture gives
            // /api/picture/tags; as a GET, noFilter goes into the query and the reply is cached
            // for MetadataCacheTime.
            var response = await Request<Response<tag.TagsResponseModel>>(HttpMethod.Get, $"/api/{contentType.ToString().ToLower()}/tags", new { noFilter }, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<ItemsResponseModel> GetContentItems(ContentType contentType, SearchRequestModel searchRequest, bool autoNextPage = true, CancellationToken token = default)
        {
            // Being a POST, the search request and autoNextPage go as a camel-case JSON body, and
            // Session's reply cache, which serves only GETs, is not used.
            var response = await Request<Response<ItemsResponseModel>>(HttpMethod.Post, $"/api/{contentType.ToString().ToLower()}/search", new { request = searchRequest, autoNextPage }, token, ContentsCacheTime);
            return response.Body;
        }

        /// <summary>
        /// Ids of bulletins already raised; TryAdd returns false for a repeated id, so each
        /// bulletin raises BulletinReceived at most once per Client instance.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<int, bool> receivedBulletins = new System.Collections.Concurrent.ConcurrentDictionary<int, bool>();

        /// <summary>
        /// Each bulletin the client learns of, once, as the older generation's item (its text holds
        /// the title, description, link and time).
        /// </summary>
        private void OnBulletinsReceived(Models.Http.Response.Body.NotificationMessage notification)
        {
            // A null notification or a null item list gives no iterations.
            foreach (var body in notification?.Items ?? Enumerable.Empty<Models.Http.Response.Body.NotificationBody>())
            {
                // The id is recorded only after the kind and data checks pass, because || stops at
                // the first true test, so a skipped item does not block a later valid copy with
                // the same id.
                if (body.Event != Models.Http.Response.Body.NotificationKind.Bulletin || string.IsNullOrEmpty(body.Data) || !receivedBulletins.TryAdd(body.Id, true))
                    continue;
                // Id and Flag are set from the notification after deserializing, replacing
                // whatever the data carried.
                var item = JsonConvert.DeserializeObject<br.ItemModel>(body.Data);
                item.Id = body.Id;
                item.Flag = true;
                BulletinReceived?.Invoke(this, new EventArgs<br.ItemModel>(item));
            }
        }

        public async Task<br.TagsResponseModel> GetBulletinTags(CancellationToken token = default)
        {
            // A GET with no parameters, cached for MetadataCacheTime.
            var response = await Request<Response<br.TagsResponseModel>>(HttpMethod.Get, "/bulletins/tags", null, token, MetadataCacheTime);
            return response.Body;
        }

        public async Task<br.ItemsResponseModel> GetBulletinItems(br.SearchRequestModel searchRequest, CancellationToken token = default)
        {
            // The search request's properties become query parameters; with no expiration given
            // the reply is not cached.
            var response = await Request<Response<br.ItemsResponseModel>>(HttpMethod.Get, "/bulletins", searchRequest, token);
            return response.Body;
        }

        /// <summary>
        /// true sends POST with the data as a JSON body, false sends DELETE to the same path with
        /// the data in the query; for example unliking content 5 sends DELETE /content/favorite
        /// with id=5 and the type in the query.
        /// </summary>
        private async Task<bool> SetState(string uri, bool state, object data, CancellationToken token)
        {
            var response = await Request<Response<object>>(state ? HttpMethod.Post : HttpMethod.Delete, uri, data, token, TimeSpan.Zero);
            return response.IsSuccessful;
        }

        public Task<bool> UpdateContentLikeState(int contentId, ContentType contentType, bool like, CancellationToken token = default) =>
            SetState("/content/favorite", like, new { id = contentId, type = contentType }, token);

        public Task<bool> UpdateContentThumbsUpState(int contentId, bool thumbsUp, CancellationToken token = default) =>
            SetState("/content/thumbs-up", thumbsUp, new ContentIdModel(contentId), token);

        /// <summary>
        /// Subscribing and reading bulletins use the same POST/DELETE toggle, each with only the
        /// bulletin id.
        /// </summary>
        public Task<bool> UpdateBulletinSubscribeState(int id, bool subscribe, CancellationToken token = default) =>
            SetState("/bulletins/subscription", subscribe, new { id }, token);

        public Task<bool> UpdateBulletinReadState(int id, bool read, CancellationToken token = default) =>
            SetState("/bulletins/read", read, new { id }, token);

        public async Task<UploadLimitResponseModel> UploadLimit(ContentType contentType, CancellationToken token = default)
        {
            // A GET, so the type goes into the query; with no expiration the reply is not cached.
            var response = await Request<Response<UploadLimitResponseModel>>(HttpMethod.Get, "/contents/upload/limit", new { type = contentType }, token);
            return response.Body;
        }

        /// <summary>
        /// Uploads the files of the folder with the content's configuration beside them.
        /// </summary>
        public async Task<ContentIdModel> UploadContent(ConfigModel configModel, string todoFolderPath, CancellationToken token = default)
        {
            // config.json is written into the folder itself, replacing any file of that name, so
            // it is among the files uploaded next.
            var configFile = Path.Combine(todoFolderPath, "config.json");
            File.WriteAllText(configFile, JsonConvert.SerializeObject(configModel));
            var files = new Dictionary<string, string>();
            // Each part is named by its file name; GetFiles does not recurse, so subfolders are
            // left out.
            foreach (var file in Directory.GetFiles(todoFolderPath))
                files[Path.GetFileName(file)] = file;
            var response = await Upload<Response<ContentIdModel>>(HttpMethod.Post, "/contents/upload", files, token);
            return response.Body;
        }

        public async Task UploadTag(TagModel model, CancellationToken token)
        {
            await Request<Response<object>>(HttpMethod.Post, "/contents/tags", model, token);
        }

        public async Task<bool> DeleteContent(ContentType contentType, int contentId, CancellationToken token)
        {
            // A DELETE, so type and id go into the query string.
            var response = await Request<Response<object>>(HttpMethod.Delete, "/contents", new { type = contentType, id = contentId }, token, TimeSpan.Zero);
            return response.IsSuccessful;
        }

        public async Task<garriTra.Models.Updates.UpdateModel> CheckForUpdates(CancellationToken token = default)
        {
            // UpdateChecked is raised only on success, but the body is returned either way.
            var response = await Request<Response<garriTra.Models.Updates.UpdateModel>>(HttpMethod.Get, "/package/latest", null, token);
            if (response.IsSuccessful)
                UpdateChecked?.Invoke(this, new EventArgs<garriTra.Models.Updates.UpdateModel>(response.Body));
            return response.Body;
        }

        private async Task CheckUpdatesAsync(CancellationToken token) => await CheckForUpdates(token);

        public async Task<IUpdate> GetLatestPackage(CancellationToken token = default)
        {
            // Same path as CheckForUpdates read into a different model; the result becomes
            // currentUpdate and updateChanged is raised whether or not the reply succeeded.
            var response = await Request<Response<Models.Http.Response.Body.UpdateModel>>(HttpMethod.Get, "/package/latest", null, token);
            currentUpdate = response.Body;
            updateChanged?.Invoke(this, new EventArgs<IUpdate>(currentUpdate));
            return currentUpdate;
        }

        public IUpdate Update
        {
            // Setting Update replaces currentUpdate without raising updateChanged.
            get => currentUpdate;
            set => currentUpdate = value;
        }

        public async Task<AboutInfoModel> GetAboutInfo(CancellationToken token)
        {
            var response = await Request<Response<AboutInfoModel>>(HttpMethod.Get, "/about", null, token);
            return response.Body;
        }

        public ProxySetting GetProxySetting() => proxySetting;

        public void SaveProxySetting(ProxySetting setting)
        {
            // The setting is stored before it is populated; Session then drops its HttpClient and
            // builds the next one with the new proxy, and a null setting turns the proxy off.
            proxySetting = setting;
            setting?.PopulateFromSettings();
            Session.SetProxy(setting?.Proxy);
        }

        /// <summary>
        /// The request of 005's contract: the same call, its reply read into 005's envelope.
        /// </summary>
        async Task<TResponse> core.IClient.Request<TResponse>(HttpMethod method, string uri, object data, CancellationToken token)
        {
            // The body is kept as raw JSON so it can be re-wrapped in the core envelope.
            var reply = await Request<Response<JToken>>(method, uri, data, token);
            // code is 200 on success, else the error's code or 0: a refusal with error code 401
            // gives 401, one without an error object gives 0.
            var envelope = new JObject
            {
                ["code"] = reply.IsSuccessful ? 200 : reply.Error?.Code ?? 0,
                ["message"] = reply.Error?.Message,
                ["time"] = reply.Time,
                ["body"] = reply.Body
            };
            (reply.IsSuccessful ? RequestCompleted : RequestFailed)?.Invoke(this, new EventArgs<bool>(reply.IsSuccessful));
            // RequestCompleted or RequestFailed has just been raised with the success flag; the
            // JObject is then converted to TResponse by Json.NET, which matches it by property
            // name.
            return envelope.ToObject<TResponse>();
        }

        public async Task<core.RibbonPortalModel> GetRibbonPortal()
        {
            // Goes through the explicit core.IClient.Request, so the reply comes in the core
            // envelope and raises RequestCompleted or RequestFailed.
            var response = await ((core.IClient) this).Request<core.Response<core.RibbonPortalModel>>(HttpMethod.Get, "/ribbon/portal");
            return response.Body;
        }

        public async Task<core.ServiceContract.UpdateSettingsResponse> GetUpdateSettingsAsync()
        {
            var response = await ((core.IClient) this).Request<core.Response<core.ServiceContract.UpdateSettingsResponse>>(HttpMethod.Get, "/update/settings");
            return response.Body;
        }

        /// <summary>
        /// The session actions of 005's contract.
        /// </summary>
        public async Task HandleAction(core.Action action)
        {
            // A null action or a type not listed falls through and does nothing.
            switch (action?.Type)
            {
                case core.ActionKind.ResetSession:
                    await ResetSession();
                    break;
                case core.ActionKind.RefreshSession:
                    await RefreshSession();
                    break;
                case core.ActionKind.GotoUrl:
                    // For both address kinds, the action's Data is the address opened.
                    await OpenUrl(action.Data);
                    break;
                case core.ActionKind.GotoEmbedUrl:
                    await OpenEmbedUrl(action.Data);
                    break;
                case core.ActionKind.Login:
                    await Login();
                    break;
                case core.ActionKind.Logout:
                    await Logout();
                    break;
            }
        }

        /// <summary>
        /// As the plug-ins ran the check: a function the service refuses runs the prompt's button
        /// and is not used; no answer lets it pass.
        /// </summary>
        async Task<bool> core.IClient.ValidateFunction(string id, CancellationToken token)
        {
            // A missing answer counts as valid, so the function runs when the service gives no
            // verdict.
            var result = await ValidateFunction(id, token);
            if (result == null || result.Valid)
                return true;
            // A prompt button's action, when there is one, runs before false is returned; without
            // one the function is refused with nothing shown.
            if (result.Prompt?.Button?.Action is IAction action)
                await HandleAction(action);
            return false;
        }

        /// <summary>
        /// Only the two address kinds run; every other action, and null, gives a completed task, so
        /// sign-in and session actions never start from here.
        /// </summary>
        public Task ExecuteActionOnlyWebAsync(core.Action action) =>
            action?.Type == core.ActionKind.GotoUrl ? OpenUrl(action.Data)
            : action?.Type == core.ActionKind.GotoEmbedUrl ? OpenEmbedUrl(action.Data) : Task.CompletedTask;

        /// <summary>
        /// A page of the add-in opens in the add-in's browser window (one window a page), where it
        /// reaches the add-in's bridges.
        /// </summary>
        private static Task OpenEmbedUrl(string url) =>
            Mvx.IoCProvider.Resolve<garriTra.Models.Client.IBrowserManager>().OpenAsync(new garriTra.Models.Client.BrowserWindowConfig(url, url,
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
    }
}
