/*
 * Declares a disposable client session covering opening, closing and restarting, account actions,
 * content and bulletin queries and updates, uploads, downloads, topic handling, and events for
 * readiness, network, busy state, user and update changes. Asynchronous members take a
 * CancellationToken. Most of them default it, but UploadTag, DeleteContent and GetAboutInfo
 * require the caller to pass one.
 */
using garriTra.Models.Bulletin;
using garriTra.Models.Content;
using garriTra.Models.Event;
using garriTra.Models.Proxy;
using garriTra.Models.Tag;
using garriTra.Models.Topic;
using garriTra.Models.Updates;
using garriTra.Models.Upload;
using garriTra.Models.User.About;
using garriTra.Models.User.Info;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Models.Session
{
    public interface ISession : IDisposable
    {
        bool IsReady { get; }
        UserModel User { get; }

        void Open();

        void Close();

        void Restart();

        void Login();

        void Logout();

        void ShowProfileWindow();

        void GetHelp(string id, string source = null);

        void UpgradePremium();

        void Invite();

        /// <summary>
        /// contentId is nullable and defaults to null, so usage can be reported without naming a
        /// content item.
        /// </summary>
        void ReportUsage(string module, string function, int? contentId = null);

        void ChangeProxy(ProxySetting proxySetting = null, bool restart = false);

        /// <summary>
        /// Implementers and subscribers must use the event name exactly as it is spelled here.
        /// </summary>
        event EventHandler<EventArgs<ContentCountModel>> ConentCountChanged;

        Task<ContentDownloadModel> ValidContent(int contentId, CancellationToken token = default(CancellationToken));

        Task<string> DownloadContentFile(string fileUrl, Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default(CancellationToken));

        Task<string> DownloadImage(string imageUrl, bool overwrite = false, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Qualified because Bulletin also defines TagsResponseModel and both namespaces are
        /// imported, so the bare name would be ambiguous.
        /// </summary>
        Task<Tag.TagsResponseModel> GetContentTags(ContentType contentType, bool noFilter = false, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Fully qualified because both the Content and Bulletin namespaces are imported and each
        /// defines ItemsResponseModel and SearchRequestModel.
        /// </summary>
        Task<global::garriTra.Models.Content.ItemsResponseModel> GetContentItems(ContentType contentType, global::garriTra.Models.Content.SearchRequestModel searchRequest, CancellationToken token = default(CancellationToken));

        Task<Bulletin.TagsResponseModel> GetBulletinTags(CancellationToken token = default(CancellationToken));

        Task<Bulletin.ItemsResponseModel> GetBulletinItems(Bulletin.SearchRequestModel searchRequest, CancellationToken token = default(CancellationToken));

        Task<bool> UpdateContentLikeState(int contentId, bool like, CancellationToken token = default(CancellationToken));

        Task<bool> UpdateContentThumbsUpState(int contentId, bool thumbsUp, CancellationToken token = default(CancellationToken));

        Task<bool> UpdateBulletinSubscribeState(int id, bool subscribe, CancellationToken token = default(CancellationToken));

        Task<bool> UpdateBulletinReadState(int id, bool read, CancellationToken token = default(CancellationToken));

        Task<UploadLimitResponseModel> UploadLimit(ContentType contentType, CancellationToken token = default(CancellationToken));

        Task<ContentIdModel> UploadContent(ConfigModel configModel, string todoFolderPath, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// TagModel is qualified so that it resolves to the Content namespace's type. The token has
        /// no default, so callers with nothing to cancel must pass CancellationToken.None.
        /// </summary>
        Task UploadTag(global::garriTra.Models.Content.TagModel model, CancellationToken token);

        Task<bool> DeleteContent(int contentId, CancellationToken token);

        Task<UpdateModel> CheckForUpdates(CancellationToken token = default(CancellationToken));

        Task DownloadFile(string fileUrl, string destFilePath, Action<int, int, double> reportProgress, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// The string parameter named token is separate from the CancellationToken, which is named
        /// cancellationToken here, so named arguments must use these exact names. Topic.Topic is
        /// written that way because inside garriTra.Models the bare name Topic refers to the
        /// namespace.
        /// </summary>
        Task ListenTopic(string msgUrl, string topic, string token, Func<Topic.Topic, CancellationToken, Task> handleTopic, CancellationToken cancellationToken = default(CancellationToken));

        Task HandleTopic(string msgUrl, string topic, Topic.Topic model, Func<TopicContent, CancellationToken, Task> handleContent, CancellationToken token = default(CancellationToken));

        Task<AboutInfoModel> GetAboutInfo(CancellationToken token);

        event EventHandler<EventArgs<bool>> IsReadyChanged;

        event EventHandler<EventArgs<bool>> NetworkChanged;

        event EventHandler<EventArgs<bool>> IsBusyChanged;

        event EventHandler ServerErrorOccurred;

        event EventHandler VersionTooLowOccurred;

        event EventHandler UserLogined;

        event EventHandler UserLogouted;

        event EventHandler UserKickoffed;

        event EventHandler UserLocked;

        event EventHandler<EventArgs<UserModel>> UserChanged;

        event EventHandler BindingChanged;

        event EventHandler<EventArgs<Bulletin.ItemModel>> BulletinRecived;

        event EventHandler<EventArgs<UserModel>> PremiumUpgraded;

        event EventHandler<EventArgs<UpdateModel>> UpdateChecked;
    }
}
