/*
 * Pulls server messages and turns each into client actions such as signing in, refreshing the
 * profile, logging out or opening a URL, and raises the matching events. Loop fetches a batch and
 * passes each non-blank message to HandleMessage, which drops quick repeats of the same kind
 * before dispatching. It also resolves the portal host, taking a locally saved portal before
 * asking the server, and sends URLs to the browser or to in-app navigation by scheme.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Message;
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.WebHelper;
using garriTra.Models.Helpers;
using garriTra.Models.Event;
using garriTra.Models.Session;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace garriTra.Client.Web
{
    public partial class Client : IClient, IDisposable
    {
        /// <summary>
        /// Swaps the one-time code for a user token; the profile is refreshed only when a token
        /// body came back.
        /// </summary>
        private async Task SignIn(string code, CancellationToken token)
        {
            var body = new UserCodeModel(code);
            var response = await Request<Response<UserTokenModel>>(HttpMethod.Get, "/user/token", body, token);
            SetUserToken(response.Body);
            if (response.Body != null)
                await RefreshUserProfile(token, true);
        }

        public async Task Loop()
        {
            var response = await Request<Response<PullMessageModel>>(HttpMethod.Get, "/message/pull");
            var messages = response?.Body?.Messages;
            if (messages?.Count > 0)
            {
                // Blank entries are skipped. Messages are handled one at a time, in the order
                // received.
                var messageArray = messages.Where(s => !string.IsNullOrWhiteSpace(s));
                foreach (var message in messageArray)
                {
                    await HandleMessage(message);
                }
            }
        }

        /// <summary>
        /// Together with _lastMessageTime, remembers the last handled message so that HandleMessage
        /// can drop repeats.
        /// </summary>
        private MessageKind _lastMessageKind;
        private DateTime _lastMessageTime;

        /// <summary>
        /// Any failure, in parsing or in a handler, is logged with the raw text and swallowed, so
        /// Loop goes on with the next message.
        /// </summary>
        public async Task HandleMessage(string messageString)
        {
            try
            {
                var message = JsonHelper.DeserializeObject<Message<MessageBody>>(messageString);

                var messageKind = message.Event;

                var now = DateTime.Now;
                // A message of the same kind within one second of the last handled one is dropped.
                // Example: SignedIn at 0 ms is handled, another at 400 ms is dropped, and one at
                // 1200 ms is handled. The time is stored only for handled messages.
                if (_lastMessageKind == messageKind && now - _lastMessageTime < TimeSpan.FromMilliseconds(1000))
                    return;

                _lastMessageKind = messageKind;
                _lastMessageTime = now;

                if (message.CloseWindow)
                {
                    await HideLoadingWindowAsync();
                }

                switch (messageKind)
                {
                    case MessageKind.SignedIn:
                        // The message is parsed a second time with a body type that carries the
                        // sign-in code.
                        var code = JsonHelper.DeserializeObject<Message<UserLoggedInBody>>(messageString).Body.Code;
                        await SignIn(code, CancellationToken.None);
                        // the sign-in page (Login) no longer waits
                        StopListenMessage();
                        UserLoggedIn?.Invoke(this, EventArgs.Empty);
                        break;
                    case MessageKind.ProfileUpdated:
                        await RefreshUserProfile(CancellationToken.None, false);
                        break;
                    case MessageKind.SubscriptionUpdated:
                        await RefreshUserProfile(CancellationToken.None, false);
                        // The profile is refreshed first, so the event carries the updated user.
                        PremiumUpgraded?.Invoke(this, new EventArgs<garriTra.Models.User.Info.UserModel>(((IClient) this).User));
                        break;
                    case MessageKind.BindingChanged:
                        await RefreshUserProfile(CancellationToken.None, false);
                        BindingChanged?.Invoke(this, EventArgs.Empty);
                        break;
                    case MessageKind.SignedOut:
                        await Logout();
                        break;
                    case MessageKind.KickedOff:
                        await Logout();
                        UserKickedOff?.Invoke(this, EventArgs.Empty);
                        break;
                    case MessageKind.GotoUrl:
                        var url = JsonHelper.DeserializeObject<Message<GotoUrlBody>>(messageString).Body.Url;
                        await OpenUrl(url);
                        break;
                    case MessageKind.Unknown:
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "invalid message body: " + messageString);
            }
        }

        public async Task<bool> Ping(CancellationToken token)
        {
            var response = await Request<Response<object>>(HttpMethod.Get, "/ping", null, token);
            Session.SyncTime(response.Time);
            return true;
        }

        public async Task<bool> SetPortal(CancellationToken token)
        {
            var host = await GetHost(token);
            if (string.IsNullOrEmpty(host)) return false;
            Session.SetHost(host);
            return true;
        }

        /// <summary>
        /// Returns the host from the portal saved locally for this user, or fetches the portal from
        /// the server when no usable local host exists.
        /// </summary>
        private async Task<string> GetHost(CancellationToken token)
        {
            var userId = User?.Id;

            string GetLocalHost()
            {
                return GetHost(LocalPortalManager.Instance.Get(userId)?.Portal);
            }

            async Task<string> GetHostFromPortal()
            {
                // The session host stays null while /portal is requested, and is set from the new
                // portal afterwards.
                Session.SetHost(null);
                var response = await Request<Response<PortalModel>>(HttpMethod.Get, "/portal", null, token);
                var portal = response.Body;
                // Saves the fetched portal for this user, so later calls can take the local path
                // without a request.
                LocalPortalManager.Instance.Save(userId, portal);
                var host = GetHost(portal);
                Session.SetHost(host);
                return host;
            }

            var localHost = GetLocalHost();
            // A null, empty or whitespace local host counts as missing.
            if (!string.IsNullOrWhiteSpace(localHost))
                return localHost;
            return await GetHostFromPortal();
        }

        public async Task OpenUrl(string url)
        {
            // Anything that is not an absolute URI is ignored without error.
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    // Web links are opened through Session.BuildAuthUrl, not as given.
                    UrlHelper.OpenUrl(Session.BuildAuthUrl(url).OriginalString);
                }
                else if (uri.Scheme == "lornerix")
                {
                    // The lornerix scheme is handed to the MvvmCross navigation service and stays
                    // inside the app.
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(uri);
                }
                else
                {
                    UrlHelper.OpenUrl(url);
                }
            }
        }

        public async Task DownloadAssetFile(string id, string source)
        {
            var body = new DocumentModel(id, source, CultureInfoHelper.GetCultureInfo().Name);
            var url = "/document";
            // The request model with id, source and current culture name goes into the full URL,
            // which OpenUrl then opens like any other link.
            var fullUrl = Session.GetFullUrl(url, body).OriginalString;
            await OpenUrl(fullUrl);
        }
    }
}
