/*
 * Settings page view model that offers two actions, clearing the browser cache and clearing the
 * login, and asks for confirmation before either. Each command is created lazily and wraps a
 * private async method. That method shows a yes/no dialog and, only on an affirmative answer,
 * awaits its browser and client calls in order and then shows a toast.
 */
using System.Threading.Tasks;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;

namespace garriTra.Client.Diagnosis.ViewModels
{
    [MetroSettings(140, "Settings_General")]
    public class DiagnosisSettingsViewModel : MetroSettingsModel
    {
        private readonly IBrowserManager _browserManager;
        private readonly IClient _client;
        /// <summary>
        /// Both command fields stay null until their property is first read, and the same command
        /// instance is reused after that.
        /// </summary>
        private IMvxCommand _clearCacheCommand;
        private IMvxCommand _clearLoginCommand;

        public DiagnosisSettingsViewModel(IClient client, IBrowserManager browserManager) :
            base(true, false)
        {
            _client = client;
            _browserManager = browserManager;
        }

        public IMvxCommand ClearCacheCommand =>
            _clearCacheCommand ??= new MvxAsyncCommand(ClearCache);

        public IMvxCommand ClearLoginCommand => _clearLoginCommand ??= new MvxAsyncCommand(ClearLogin);

        private async Task ClearCache()
        {
            var result = await this.ShowMessageAsync("Clear Cache", "This will close the application, are you sure you want to clear the browser cache? ",
                MessageDialogStyle.AffirmativeAndNegative);
            // Any result other than Affirmative leaves the profile, cache and session untouched.
            if (result == MessageDialogResult.Affirmative)
            {
                // The profile reset is awaited before the reload that ignores the cache, so the
                // reload runs against the reset profile.
                await _browserManager.ResetProfile().ConfigureAwait(false);
                await _browserManager.ReloadIgnoringCacheAsync().ConfigureAwait(false);
                await this.ShowToastAsync("", 3000);
            }
        }

        private async Task ClearLogin()
        {
            var result = await this.ShowMessageAsync("Clear Login", "This will close the application, are you sure you want to log out? ",
                MessageDialogStyle.AffirmativeAndNegative);
            if (result == MessageDialogResult.Affirmative)
            {
                // The profile is reset before the user info is refreshed, so the refresh sees the
                // logged-out browser state; the client's own sign-in (its stored token) is dropped
                // and its session closed by signing out.
                await _browserManager.ResetProfile();
                await _client.Logout();
                await _client.UpdateUserInfo();
                await this.ShowToastAsync("", 3000);
            }
        }
    }
}
