namespace garriTra.Client.Web
{
#if CLIENT_SCREENS // the client's screens are not built yet
    using garriTra.Client.Controls;
#endif
    using garriTra.Client.Models.Http.Request.Body;
    using garriTra.Client.Models.Http.Response.Body;
    using garriTra.Models.Report;
    using garriTra.Models.Session;
    using Nito.AsyncEx;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Uri = System.Uri;

    public partial class Client : IClient, IDisposable
    {

        #region Notification

        public async Task<NotificationMessage> GetNotification()
        {
            var resource = $"/bulletins";
            var response = await Request<Response<NotificationMessage>>(HttpMethod.Get, resource);
            OnBulletinsReceived(response.Body);
            return response.Body;
        }

        public async Task<bool> TrackNotification(int id, TrackActionKind action)
        {
            var resource = $"/bulletins/track";
            var data = new TrackModel(id, action);
            var response = await Request<Response<object>>(HttpMethod.Post, resource, data);
            // The event is tracked even when the server call fails; only the returned flag
            // reflects success.
            this.Tracker?.TrackEvent(EventCategory.Notification, action.ToString(), $"Notifications/{id}");
            return response.IsSuccessful;
        }

        #endregion

        #region Validation

        public async Task<IValidationResult> Validate(string id, CancellationToken token)
        {
            var resource = $"/function/permission";
            var data = new ValidationModel(id);
            var response = await Request<Response<ValidationResultModel>>(HttpMethod.Get, resource, data, token, ValidationExpiration);
            // Returns null when no response is produced, unlike the other calls, which read Body
            // directly.
            return response?.Body;
        }

        #endregion

        #region Dialog

#if CLIENT_SCREENS // the client's screens are not built yet
        public void ShowError(Exception ex, Operation operation)
        {
            Tracker?.TrackEvent(EventCategory.Error, operation.ToString(), ex.ToString());

            // Invoke blocks the caller until the window is created on the UI thread; when there is
            // no WPF application, nothing is shown but the error is still tracked.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                var error = new ErrorWindow(ex);
                // Only an active window becomes the owner; with none, the error is made topmost
                // and centred on screen so it is not hidden behind other windows.
                var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
                if (owner != null)
                {
                    error.Owner = owner;
                    error.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    error.Topmost = true;
                    error.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                error.Show();
            });
        }
#endif

        public async Task Handle(IAction action)
        {
            switch (action.Type)
            {
                case ActionKind.OpenUrl:
                    // Data that is not an absolute URI is ignored without any message.
                    if (Uri.TryCreate(action.Data.ToString(), UriKind.Absolute, out var uri))
                    {
                        await Launch(uri.AbsoluteUri);
                    }
                    break;
                case ActionKind.ShowAboutWindow:
                    await this.ShowAboutWindow(true);
                    break;
                case ActionKind.OpenFilePath:
                    if (action.Data is string path)
                    {
                        await OpenUrl(path);
                    }
                    break;
            }

        }
#if CLIENT_SCREENS // the client's screens are not built yet
        public async Task<bool> Confirm(IDialog dialog = default, Func<Task> callback = default)
        {
            var value = await Show(dialog?.Title, dialog?.Message, dialog?.OkContent, dialog?.CancelContent, dialog?.Icon, callback, true);
            // The result is tracked as 1 for confirmed and 0 for cancelled.
            Tracker?.TrackEvent(EventCategory.Confirm, dialog?.Action.Type.ToString(), dialog?.Action.Data?.ToString(), value ? 1 : 0);
            return value;
        }
#endif

        #endregion

        #region Request

        public Task<TResponse> Request<TResponse>(HttpMethod method, string resource, object data = default, CancellationToken token = default, TimeSpan expiration = default) where TResponse : IResponse
        {
            // The second delegate re-enters this same method, so a retry rebuilds the whole
            // request with the original arguments and token.
            return GetResponseWithRetry(resource, () => Session.Request<TResponse>(method, resource, data, token, expiration), () => Request<TResponse>(method, resource, data, token, expiration), token);
        }

        public Task<TResponse> Upload<TResponse>(HttpMethod method, string resource, Dictionary<string, string> filePaths, CancellationToken token = default) where TResponse : IResponse
        {
            // Retried uploads resend every file in filePaths from scratch; the retry delegate
            // calls Upload again with the same dictionary.
            return GetResponseWithRetry(resource, () => Session.Upload<TResponse>(method, resource, filePaths, token), () => Upload<TResponse>(method, resource, filePaths, token), token);
        }

        #endregion
    }
}
