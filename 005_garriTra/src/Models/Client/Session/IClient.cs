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

        event EventHandler<EventArgs<bool>> IsReadyChanged;

        event EventHandler<EventArgs<bool>> IsBusyChanged;
    }
}
