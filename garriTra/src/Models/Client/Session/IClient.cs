using garriTra.Models.Event;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Models.Client.Session
{
    /// <summary>
    /// Readiness and busy state are exposed both as properties and as change events carrying the
    /// new value.
    /// </summary>
    public interface IClient
    {
        bool IsReady { get; }

        bool IsBusy { get; }

        Task Open();

        Task Close();

        Task Restart();

        Task Reset();

        Task Logout();

        Task<string> GetSession();

        Task RefreshSession();

        Task ResetSession();

        /// <summary>
        /// The response type must implement IResponse; the cancellation token defaults to none.
        /// </summary>
        Task<TResponse> Request<TResponse>(HttpMethod method, string uri,
            object data = null, CancellationToken token = default)
            where TResponse : IResponse;

        /// <summary>
        /// Action here is the session action type of this namespace, not System.Action.
        /// </summary>
        Task HandleAction(Action action);

        /// <summary>
        /// The paid-function check: true when the function with this id may be used. When it may
        /// not, the web service's prompt (its button's action) has been run.
        /// </summary>
        Task<bool> ValidateFunction(string id, CancellationToken token = default);

        event EventHandler<EventArgs<bool>> IsReadyChanged;

        event EventHandler<EventArgs<bool>> IsBusyChanged;

        bool IsOnline { get; }

        bool IsLoggedIn { get; }

        Task Login();

        Task Connect();

        Task LogoutAsync();

        /// <summary>
        /// Completes once the sign-in started at start-up has finished, whatever its outcome.
        /// </summary>
        Task WaitLoginCompleteAsync();

        Task UpdateUserInfo();

        Task OpenUrl(string url);

        /// <summary>
        /// The account menu: its button and the rows under it.
        /// </summary>
        Task<RibbonPortalModel> GetRibbonPortal();

        Task<ServiceContract.UpdateSettingsResponse> GetUpdateSettingsAsync();

        /// <summary>
        /// Runs the action's web part only.
        /// </summary>
        Task ExecuteActionOnlyWebAsync(Action action);

        event EventHandler<EventArgs<bool>> IsOnlineChanged;

        /// <summary>
        /// Raised after each request; the value is the request's outcome.
        /// </summary>
        event EventHandler<EventArgs<bool>> RequestCompleted;

        event EventHandler<EventArgs<bool>> RequestFailed;
    }
}
