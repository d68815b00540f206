/*
 * Holds the general settings page: display language, beta update channel and cache folder, plus
 * commands to clear the cache or stored login. InitializeViewModel fills the bound properties from
 * stored settings through LoadSettings. Editing properties or browsing for a folder changes only
 * the view model. Nothing is persisted or applied until SaveSettingsCommand runs
 * ApplySettingsAsync, which refreshes the culture and then writes language, update level and cache
 * folder. Several steps cast the injected client to Client.Web.Client, so they require that
 * concrete type.
 */
using garriTra.Core;
using garriTra.Helpers.RibbonHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Host;
using garriTra.Models.Net;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Helpers;
using garriTra.ViewModels.Settings.Section;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace garriTra.ViewModels.Settings
{
    public class GeneralSettingViewModel : SettingViewModel
    {
        private readonly IAddin _addin;

        private readonly IClient _client;

        private readonly IMvxLog _log;

        private IMvxCommand _commandBrowseFolder;

        private string _cacheFolder;

        private IMvxCommand _commandClearCache;

        private IMvxCommand _commandClearLogin;

        private bool _isJoinBeta;

        private IMvxCommand _commandSaveSettings;

        private LanguageKind _selectedLanguage;

        private readonly List<LanguageKind> _languageKinds;

        public GeneralSettingViewModel(IClient client, IAddin addin)
        {
            // Resolved from the IoC container rather than injected; RefreshLanguageAsync still
            // guards it with a null-conditional call.
            _log = Mvx.IoCProvider.Resolve<IMvxLog>();
            _client = client;
            _addin = addin;
            Header = garriTra.Properties.Resources.Settings_General;
            // The selectable languages, with Auto first; LoadSettings and ApplySettingsAsync treat
            // each non-Auto value as a culture LCID.
            _languageKinds = new List<LanguageKind>()
            {
                LanguageKind.Auto,
                LanguageKind.SimplifiedChinese,
                LanguageKind.TraditionalChinese,
                LanguageKind.English,
                LanguageKind.French,
                LanguageKind.German,
                LanguageKind.Japanese,
                LanguageKind.Korean,
                LanguageKind.Portuguese,
                LanguageKind.Russian,
                LanguageKind.Spanish,
            };
        }

        public List<LanguageKind> LanguageKinds => _languageKinds;

        public LanguageKind SelectedLanguage
        {
            get => _selectedLanguage;
            set => SetProperty(ref _selectedLanguage, value);
        }

        public bool IsJoinBeta
        {
            get => _isJoinBeta;
            set => SetProperty(ref _isJoinBeta, value);
        }

        public string CacheFolder
        {
            get => _cacheFolder;
            set => SetProperty(ref _cacheFolder, value);
        }

        /// <summary>
        /// Each command property builds its command on first access and caches it, so bindings
        /// always receive the same instance.
        /// </summary>
        public IMvxCommand ClearCacheCommand => _commandClearCache ??
                                                (_commandClearCache =
                                                    new MvxAsyncCommand(ClearCacheAsync));

        public IMvxCommand ClearLoginCommand => _commandClearLogin ??
                                                (_commandClearLogin =
                                                    new MvxAsyncCommand(ClearLoginAsync));

        public IMvxCommand BrowseFolderCommand => _commandBrowseFolder ??
                                                  (_commandBrowseFolder =
                                                      new MvxCommand(BrowseFolderAction));

        public IMvxCommand SaveSettingsCommand => _commandSaveSettings ??
                                                  (_commandSaveSettings =
                                                      new MvxAsyncCommand(SaveSettingsAsync));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            LoadSettings();
        }

        /// <summary>
        /// Cancelling the dialog leaves CacheFolder untouched; a chosen path is only persisted
        /// later by ApplySettingsAsync.
        /// </summary>
        private void BrowseFolderAction()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                CacheFolder = dialog.SelectedPath;
            }
        }

        private async Task ClearCacheAsync()
        {
            var result = await this.ShowMessageAsyncEx(Theme.Extensions.Properties.Resources.lorneRix,
                garriTra.Properties.Resources.DiagnosisSetting_ClearCache_Ask,
                MessageDialogStyle.AffirmativeAndNegative);
            // Any result other than Affirmative, including a dismissed dialog, cancels without
            // clearing anything.
            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            _client.ClearCache();
            // The completion toast is awaited only after ClearCache returns, with 3000 passed as
            // its display duration.
            await this.ShowToastAsyncEx(garriTra.Properties.Resources.DiagnosisSetting_ClearCache_Complete,
                3000);
        }

        private async Task ClearLoginAsync()
        {
            var result = await this.ShowMessageAsyncEx(Theme.Extensions.Properties.Resources.lorneRix,
                garriTra.Properties.Resources.DiagnosisSetting_ClearLogin_Ask,
                MessageDialogStyle.AffirmativeAndNegative);
            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            // Runs only after the user confirms; the toast follows, mirroring ClearCacheAsync.
            _client.ClearLogin();
            await this.ShowToastAsyncEx(
                garriTra.Properties.Resources.DiagnosisSetting_ClearLogin_Complete,
                3000);
        }

        private async Task SaveSettingsAsync()
        {
            // The success toast is shown only after ApplySettingsAsync finishes; an exception from
            // a cast or save skips it.
            await ApplySettingsAsync();
            await this.ShowToastAsyncEx(Theme.Extensions.Properties.Resources.SavedSuccessfully,
                3000);
        }

        private async Task RefreshLanguageAsync(CultureInfo cultureInfo = null)
        {
            // The client-side refresh runs only when RefreshCultureInfo reports true; otherwise
            // the method does nothing.
            if (((ThisAddin) _addin.Instance).RefreshCultureInfo(cultureInfo))
            {
                try
                {
                    // The cast sits inside the try, so a client of another type is logged here
                    // instead of propagating.
                    var client = (Client.Web.Client) _client;
                    await client.RefreshUserProfile();
                    client.ClearCache();
                    client.RefreshRibbonAdvertisement();
                }
                catch (Exception ex)
                {
                    _log?.Error(ex, "fail to refresh language");
                }
                finally
                {
                    // Runs in finally so the ribbon is invalidated even when refreshing the
                    // profile or advertisement failed; it is skipped when no ribbon exists.
                    if (_addin.Ribbon != null)
                    {
                        _addin.Ribbon.TryInvalidate();
                    }
                }
            }
        }

        private void LoadSettings()
        {
            // The stored language is a culture name; a missing or blank value yields Auto below.
            var language =
                garriTra.Helpers.SettingsHelper.SettingsHelper.LoadValueSetting(
                    garriTra.Properties.Settings.Default, nameof(garriTra.Properties.Settings.Default.Language), (string) null);
            LanguageKind languageKind;
            if (string.IsNullOrWhiteSpace(language))
            {
                languageKind = LanguageKind.Auto;
            }
            else
            {
                // The name is mapped back to its LCID; an LCID that matches no LanguageKind member
                // also falls back to Auto.
                var lcid = new CultureInfo(language).LCID;
                languageKind = Enum.IsDefined(typeof(LanguageKind), lcid) ? (LanguageKind) lcid : LanguageKind.Auto;
            }

            SelectedLanguage = languageKind;
            // Any update level other than Stable shows as joined to beta, so a stored Beta level
            // reads back as true.
            var updateLevel = ((Client.Web.Client) _client).LoadUpdateSetting();
            // The displayed folder comes from ProductPaths, not from the client's saved setting.
            CacheFolder = ProductPaths.GetTempFolder();
            IsJoinBeta = updateLevel != UpdateLevel.Stable;
        }

        private async Task ApplySettingsAsync()
        {
            // Auto maps to the invariant culture; any other member is cast to int and used as an
            // LCID, the reverse of LoadSettings.
            var cultureInfo = SelectedLanguage == LanguageKind.Auto
                ? CultureInfo.InvariantCulture
                : new CultureInfo((int) SelectedLanguage);
            // The culture is applied before the language is written to settings, so the language
            // is not persisted if this await throws.
            await RefreshLanguageAsync(cultureInfo);
            garriTra.Helpers.SettingsHelper.SettingsHelper.SaveValueSetting(garriTra.Properties.Settings.Default,
                nameof(garriTra.Properties.Settings.Default.Language),
                cultureInfo.Name);
            UpdateLevel updateLevel = IsJoinBeta ? UpdateLevel.Beta : UpdateLevel.Stable;
            Client.Web.Client client = (Client.Web.Client) _client;
            // Beta and Stable are the only levels written, so any other stored level becomes one
            // of them after a save.
            client.SaveUpdateSetting(updateLevel);
            client.SaveTempFolder(CacheFolder);
        }
    }
}
