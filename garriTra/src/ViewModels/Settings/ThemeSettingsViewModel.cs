/*
 * Backs a settings page for choosing a theme kind: InitializeViewModel reads the addin's current
 * kind into SelectedThemeKind, the page edits that property, and FinalizeViewModel writes it back
 * to the addin. Initialization should run first, or finalization writes the enum's default value.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models;
using Microsoft.Extensions.Logging;

namespace garriTra.ViewModels.Settings
{
    [MetroSettings(115, "Settings_General")]
    public class ThemeSettingsViewModel : MetroSettingsModel
    {
        public ThemeSettingsViewModel(IAddin addin, ILogger logger) : base(true, false)
        {
            // An addin that is not a ThisAddin throws
            // InvalidCastException here.
            this._addin = (ThisAddin)addin;
            _logger = logger;
        }

        public Type ThemeKindType => typeof(ThemeKind);

        public ThemeKind SelectedThemeKind
        {
            get => _selectedThemeKind;
            set => this.SetProperty<ThemeKind>(ref _selectedThemeKind, value, nameof(SelectedThemeKind));
        }

        public override async Task InitializeViewModel()
        {
            try
            {
                SelectedThemeKind = _addin.GetThemeKind();
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // If reading the stored kind fails, the page falls back to Auto and logs the
                // error, so a later finalize saves Auto.
                SelectedThemeKind = ThemeKind.Auto;
                _logger.LogError(ex, nameof(InitializeViewModel));
            }
        }

        public override async Task FinalizeViewModel()
        {
            // Unlike initialization, nothing catches here, so a failing SetThemeKind reaches the
            // caller.
            _addin.SetThemeKind(SelectedThemeKind);
            await Task.CompletedTask;
        }

        private readonly ThisAddin _addin;

        private readonly ILogger _logger;

        private ThemeKind _selectedThemeKind;
    }
}
