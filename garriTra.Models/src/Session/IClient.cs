/*
 * Contract for the client that calls the web service: opening, closing and restarting it, signing
 * in and out, fetching and updating content and bulletins, uploads, updates and proxy settings,
 * with events raised as its state changes. It is disposable and also extends the IClient of
 * garriTra.Models.Client.Session, so an implementer must meet both contracts. Most service calls
 * return tasks and take an optional CancellationToken that defaults to none.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Content;
using garriTra.Models.Event;
using garriTra.Models.Proxy;
using garriTra.Models.Tag;
using garriTra.Models.Upload;
using garriTra.Models.User.Info;
using garriTra.Models.Updates;
using br = garriTra.Models.Bulletin;
using System.Threading;
using garriTra.Models.User.About;

namespace garriTra.Models.Session
{
    public interface IClient : IDisposable, garriTra.Models.Client.Session.IClient
    {
        /// <summary>
        /// IsReadyChanged below reports changes to this flag as a bool.
        /// </summary>
        bool IsReady { get; }
        UserModel User { get; }

        /// <summary>
        /// Analytics sink for events, pages, screens and purchases; see ITracker.
        /// </summary>
        ITracker Tracker { get; }

        /// <summary>
        /// Open, Close and Restart take no token, so they cannot be cancelled through this
        /// interface.
        /// </summary>
        Task Open();
        Task Close();
        Task Restart();

        Task Login();
        Task Logout();

        void ShowProfileWindow();
        Task GetHelp(string id, string source = null);
        void UpgradePremium();
        Task OpenUrl(string url);
        void Invite();
        void CleanUpCache();
        void CleanUpLoginInfo();
        /// <summary>
        /// Pulls the pushed messages often while a page waits for one (a sign-in in the browser, a payment).
        /// </summary>
        void StartListenMessage();
        /// <summary>
        /// Counterpart of StartListenMessage; it ends the frequent pulling of pushed messages.
        /// </summary>
        void StopListenMessage();
        /// <summary>
        /// Runs an action the web service attached to a button or an advertisement.
        /// </summary>
        Task HandleAction(IAction action);

        /// <summary>
        /// Calls the web service; a non-zero expiration keeps the reply cached that long.
        /// </summary>
        Task<TResponse> Request<TResponse>(System.Net.Http.HttpMethod method, string resource, object data = default, CancellationToken token = default, TimeSpan expiration = default) where TResponse : IResponse;


        /// <summary>
        /// Carries a ContentCountModel wrapped in EventArgs&lt;T&gt;.
        /// </summary>
        event EventHandler<EventArgs<ContentCountModel>> ContentCountChanged;

        Task<ContentDownloadModel> ValidContent(int contentId, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// validFile, overwrite and token are optional, with defaults of null, false and no token.
        /// </summary>
        Task<string> DownloadContentFile(string fileUrl, Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default(CancellationToken));
        Task<string> DownloadImage(string imageUrl, bool overwrite = false, CancellationToken token = default(CancellationToken));
        Task<TagsResponseModel> GetContentTags(ContentType contentType, bool noFilter = false, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// autoNextPage is true by default, so a caller wanting it off must pass false explicitly.
        /// </summary>
        Task<ItemsResponseModel> GetContentItems(ContentType contentType, SearchRequestModel searchRequest, bool autoNextPage = true, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// br:: and br. both resolve through the Bulletin alias. The alias keeps these
        /// TagsResponseModel and ItemsResponseModel apart from the same-named types used by the
        /// content methods above.
        /// </summary>
        Task<br::TagsResponseModel>  GetBulletinTags(CancellationToken token = default(CancellationToken));
        Task<br.ItemsResponseModel>  GetBulletinItems(br::SearchRequestModel searchRequest, CancellationToken token = default(CancellationToken));
        Task<bool> UpdateContentLikeState(int contentId, ContentType contentType, bool like, CancellationToken token = default(CancellationToken));
        Task<bool> UpdateContentThumbsUpState(int contentId, bool thumbsUp, CancellationToken token = default(CancellationToken));
        Task<bool> UpdateBulletinSubscribeState(int id, bool subscribe, CancellationToken token = default(CancellationToken));
        Task<bool> UpdateBulletinReadState(int id, bool read, CancellationToken token = default(CancellationToken));

        Task<UploadLimitResponseModel> UploadLimit(ContentType contentType, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// global:: roots the name at the global namespace, so garriTra.Models.Content.ConfigModel
        /// resolves exactly.
        /// </summary>
        Task<ContentIdModel> UploadContent(global::garriTra.Models.Content.ConfigModel configModel, string todoFolderPath, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// Unlike most calls here, UploadTag, DeleteContent and GetAboutInfo take a token with no
        /// default, so callers pass CancellationToken.None when they want no cancellation.
        /// </summary>
        Task UploadTag(global::garriTra.Models.Content.TagModel model, CancellationToken token);

        Task<bool> DeleteContent(ContentType contentType, int contentId, CancellationToken token);

        /// <summary>
        /// UpdateChecked below carries an UpdateModel, the same type this returns.
        /// </summary>
        Task<UpdateModel> CheckForUpdates(CancellationToken token = default(CancellationToken));
        /// <summary>
        /// reportProgress receives two ints and a double per report. It has no default, so it must
        /// always be passed.
        /// </summary>
        Task DownloadFile(string fileUrl, string destFilePath, Action<int, int, double> reportProgress, CancellationToken token = default(CancellationToken));
        Task<AboutInfoModel> GetAboutInfo(CancellationToken token);

        /// <summary>
        /// The about window's texts and links from the service.
        /// </summary>
        Task<IAbout> GetAbout(CancellationToken token = default(CancellationToken));
        /// <summary>
        /// The latest package of the product; also kept in Update.
        /// </summary>
        Task<IUpdate> GetLatestPackage(CancellationToken token = default(CancellationToken));
        /// <summary>
        /// The last package found, shared by the about and update windows.
        /// </summary>
        IUpdate Update { get; set; }


        /// <summary>
        /// These events carry a bool in EventArgs&lt;bool&gt;. The plain EventHandler events that
        /// follow carry no data.
        /// </summary>
        event EventHandler<EventArgs<bool>> IsReadyChanged;
        event EventHandler<EventArgs<bool>> NetworkChanged;
        event EventHandler<EventArgs<bool>> IsBusyChanged;
        event EventHandler ServerErrorOccurred;
        event EventHandler VersionTooLowOccurred;
        event EventHandler UserLoggedIn;
        event EventHandler UserLoggedOut;
        event EventHandler UserKickedOff;
        event EventHandler UserLocked;
        event EventHandler<EventArgs<UserModel>> UserChanged;
        event EventHandler BindingChanged;
        event EventHandler<EventArgs<br.ItemModel>> BulletinReceived;
        event EventHandler<EventArgs<UserModel>> PremiumUpgraded;
        event EventHandler<EventArgs<UpdateModel>> UpdateChecked;
        /// <summary>
        /// Uses PropertyChangedEventArgs&lt;ISubscriptions&gt;, unlike the EventArgs&lt;T&gt;
        /// events above.
        /// </summary>
        event EventHandler<PropertyChangedEventArgs<ISubscriptions>> UserSubscriptionChanged;

        /// <summary>
        /// GetProxySetting and SaveProxySetting pair up to read and store the client's proxy
        /// configuration.
        /// </summary>
        ProxySetting GetProxySetting();
        void SaveProxySetting(ProxySetting proxySetting);
    }
}
