using System.Threading.Tasks;

namespace garriTra.Models.Client
{
    /// <summary>
    /// Every call after opening takes an optional host; null leaves the choice of window to the
    /// config.
    /// </summary>
    public interface IBrowserManager
    {
        /// <summary>
        /// Takes the full window config, unlike reload or close, which only need an id config.
        /// </summary>
        Task OpenAsync(BrowserWindowConfig config);

        Task ShowDevToolsAsync(BrowserWindowConfig config, IBrowserHost browser = null);

        Task ReloadAsync(BrowserIdConfig config, IBrowserHost browser = null);

        Task CloseAsync(BrowserIdConfig config, IBrowserHost browser = null);

        /// <summary>
        /// Returns a window config built from the id, so callers can read back the current state.
        /// </summary>
        Task<BrowserWindowConfig> GetWindowAsync(BrowserIdConfig config, IBrowserHost browser = null);

        Task SetWindowAsync(BrowserWindowConfig config, IBrowserHost browser = null);

        /// <summary>
        /// Handle lookups take only the id config and answer with a separate handle config type.
        /// </summary>
        Task<BrowserHWndConfig> GetHWndAsync(BrowserIdConfig config, IBrowserHost browser = null);

        Task DragMoveWindowAsync(BrowserIdConfig config, IBrowserHost browser = null);

        /// <summary>
        /// Takes the full window config rather than an id config.
        /// </summary>
        Task ClearCacheAsync(BrowserWindowConfig config, IBrowserHost browser = null);

        /// <summary>
        /// Deletes the browser profile (cache and sign-in) of the engine.
        /// </summary>
        Task ResetProfile();

        /// <summary>
        /// Reloads every open browser, bypassing the cache.
        /// </summary>
        Task ReloadIgnoringCacheAsync();

        /// <summary>
        /// Fetches the browser components again, through the proxy now set.
        /// </summary>
        Task DownloadCepFromManifestXml();
    }
}
