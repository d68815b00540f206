// The client as the older generation's ISession (042), which the library windows' host (039's
// PluginHost, MetroDialogModel) hands their view models: its members under the older names.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Content;
using garriTra.Models.Event;
using garriTra.Models.Proxy;
using garriTra.Models.Report;
using garriTra.Models.Session;
using garriTra.Models.Topic;
using garriTra.Models.User.Info;

namespace garriTra.Client.Web
{
    public partial class Client : ISession
    {
        /// <summary>
        /// Reads the user through the newer IClient interface, so both interfaces report the same
        /// user object.
        /// </summary>
        UserModel ISession.User => ((garriTra.Models.Session.IClient) this).User;

        /// <summary>
        /// The older interface's members return void, so each starts the newer task and returns
        /// without waiting; the task is discarded, and its completion or any exception is never
        /// seen by the caller.
        /// </summary>
        void ISession.Open() => _ = Open();

        void ISession.Close() => _ = Close();

        void ISession.Restart() => _ = Restart();

        void ISession.Login() => _ = Login();

        void ISession.Logout() => _ = Logout();

        void ISession.GetHelp(string id, string source) => _ = GetHelp(id, source);

        /// <summary>
        /// A null contentId is sent as 0, and with no tracker nothing is recorded; function is
        /// passed before module.
        /// </summary>
        public void ReportUsage(string module, string function, int? contentId = null) =>
            Tracker?.TrackEvent(EventCategory.Library, function, module, contentId ?? 0);

        public void ChangeProxy(ProxySetting proxySetting = null, bool restart = false)
        {
            // The setting is saved even when it is null; the restart happens only when asked for
            // and is not awaited.
            SaveProxySetting(proxySetting);
            if (restart)
                _ = Restart();
        }

        Task<ItemsResponseModel> ISession.GetContentItems(ContentType contentType, SearchRequestModel searchRequest, CancellationToken token) =>
            GetContentItems(contentType, searchRequest, true, token);

        Task<bool> ISession.UpdateContentLikeState(int contentId, bool like, CancellationToken token) =>
            SetState("/content/favorite", like, new { id = contentId }, token);

        async Task<bool> ISession.DeleteContent(int contentId, CancellationToken token)
        {
            var response = await Request<Response<object>>(HttpMethod.Delete, "/contents", new { id = contentId }, token, TimeSpan.Zero);
            // Only the reply's success flag is returned; its body is not read.
            return response.IsSuccessful;
        }

        /// <summary>
        /// Asks the message address for the topic's next message until cancelled, handing each on.
        /// </summary>
        async Task ISession.ListenTopic(string msgUrl, string topic, string token, Func<Topic, CancellationToken, Task> handleTopic, CancellationToken cancellationToken)
        {
            // Cancellation is checked before each poll; cancelling during the wait makes
            // Task.Delay throw TaskCanceledException instead of leaving the loop normally.
            while (!cancellationToken.IsCancellationRequested)
            {
                var response = await Request<Response<Topic>>(HttpMethod.Get, msgUrl, new { topic, token }, cancellationToken, TimeSpan.Zero);
                // An unsuccessful or empty reply is skipped, but the loop still waits
                // ListenInterval, so there is at most one request per interval plus the request's
                // own time.
                if (response.IsSuccessful && response.Body != null)
                    await handleTopic(response.Body, cancellationToken);
                await Task.Delay(ListenInterval, cancellationToken);
            }
        }

        /// <summary>
        /// A data message's content goes to handleContent; one that asks for a receipt is acknowledged.
        /// </summary>
        async Task ISession.HandleTopic(string msgUrl, string topic, Topic model, Func<TopicContent, CancellationToken, Task> handleContent, CancellationToken token)
        {
            // A null model stops here too, because model?.Type is then null and not Data, so
            // model.Data is never read.
            if (model?.Type != TopicMessageType.Data || model.Data == null)
                return;
            var content = TopicContent.FromString(model.Data.Body);
            // A body that TopicContent cannot parse is dropped without a receipt.
            if (content == null)
                return;
            await handleContent(content, token);
            // The receipt is sent only after handleContent finishes; if the handler throws, no
            // receipt is posted.
            if (content.Receipt)
                await Request<Response<object>>(HttpMethod.Post, msgUrl + "/receipt/" + topic, new { ticket = content.Ticket }, token, TimeSpan.Zero);
        }

        /// <summary>
        /// Each older event name below adds and removes handlers on the matching newer event, so
        /// subscribers under either name get the same raises.
        /// </summary>
        event EventHandler<EventArgs<ContentCountModel>> ISession.ConentCountChanged
        {
            add { ContentCountChanged += value; }
            remove { ContentCountChanged -= value; }
        }

        event EventHandler ISession.UserLogined
        {
            add { UserLoggedIn += value; }
            remove { UserLoggedIn -= value; }
        }

        event EventHandler ISession.UserLogouted
        {
            add { UserLoggedOut += value; }
            remove { UserLoggedOut -= value; }
        }

        event EventHandler ISession.UserKickoffed
        {
            add { UserKickedOff += value; }
            remove { UserKickedOff -= value; }
        }

        event EventHandler<EventArgs<UserModel>> ISession.UserChanged
        {
            // Forwards to infoUserChanged, not to the userChanged field behind the newer
            // UserChanged event, which carries PropertyChangedEventArgs<IUser>.
            add { infoUserChanged += value; }
            remove { infoUserChanged -= value; }
        }

        event EventHandler<EventArgs<garriTra.Models.Bulletin.ItemModel>> ISession.BulletinRecived
        {
            add { BulletinReceived += value; }
            remove { BulletinReceived -= value; }
        }
    }
}
