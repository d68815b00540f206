/*
 * Lets the user pick the add-in's UI language from a fixed list. InitializeViewModel reads the
 * saved culture name from application settings into SelectedLanguage. FinalizeViewModel turns that
 * selection back into a culture, saves its name, hands the culture to the add-in and refreshes the
 * ribbon. LanguageKind values double as Windows LCIDs in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Properties;
using garriTra.Themes.Extensions.Models;
using Microsoft.Extensions.Logging;

namespace garriTra.ViewModels.Settings;

[MetroSettings(110, "Settings_General")]
public class LanguageSettingsViewModel : MetroSettingsModel
{
    private readonly ILogger _logger;
    private readonly ThisAddin _thisAddin;

    private LanguageKind _selectedLanguagelanguage;
    private readonly List<LanguageKind> _languageKinds;

    public LanguageSettingsViewModel(IAddin addin, ILogger logger) : base(true, false)
    {
        // Requires the concrete ThisAddin; any other IAddin makes this cast throw
        // InvalidCastException.
        _thisAddin = (ThisAddin)addin;
        _logger = logger;

        // Auto comes first; every other entry is cast to an LCID when saved.
        _languageKinds =
        [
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
            LanguageKind.Spanish
        ];
    }

    public List<LanguageKind> LanguageKinds => _languageKinds;

    public LanguageKind SelectedLanguage
    {
        get => _selectedLanguagelanguage;
        set => SetProperty(ref _selectedLanguagelanguage, value);
    }

    public override async Task InitializeViewModel()
    {
        var language = Properties.Settings.Default.Language;
        if (string.IsNullOrEmpty(language))
        {
            SelectedLanguage = LanguageKind.Auto;
        }
        else
        {
            var kind = new CultureInfo(language).LCID;
            // A saved culture whose LCID has no matching LanguageKind member falls back to Auto.
            SelectedLanguage = Enum.IsDefined(typeof(LanguageKind), kind) ? (LanguageKind)kind : LanguageKind.Auto;
        }

        await Task.CompletedTask;
    }

    public override async Task FinalizeViewModel()
    {
        try
        {
            // Auto is saved as the installed UI culture's name, so the next load selects that
            // culture, or Auto if it has no member.
            var cultureInfo = SelectedLanguage == LanguageKind.Auto
                ? CultureInfo.InstalledUICulture
                : new CultureInfo((int)SelectedLanguage);

            Properties.Settings.Default.Language = cultureInfo.Name;
            Properties.Settings.Default.Save();

            _thisAddin.SetCommentForceLanguageID(cultureInfo);

            await Task.CompletedTask;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "语言切换异常");
        }
        finally
        {
            // Runs after success or a logged failure, so the ribbon redraws either way.
            _thisAddin.RibbonUI?.Invalidate();
        }
    }
}
