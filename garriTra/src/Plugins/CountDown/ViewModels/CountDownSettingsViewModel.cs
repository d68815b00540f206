/*
 * Edits the countdown timer's settings in a dialog. InitializeViewModel loads stored values into
 * bindable properties, and SaveCommand writes them back, closes the dialog and opens the countdown
 * view. Timer values come from UserSettings.Get() and are saved as one JSON setting, while
 * auto-start is an application setting of its own. A PropertyChanged handler copies the total time
 * into the warning time whenever IsCountDown changes, and PopulateField detaches that handler
 * while loading so the stored values are not overwritten.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using garriTra.Helpers.SettingsHelper;
using garriTra.Themes.Extensions.Models;
using garriTra.Plugins.CountDown.Models;

namespace garriTra.Plugins.CountDown.ViewModels;

public class CountDownSettingsViewModel : MetroDialogModel
{
    #region Private Variables
    private bool _IsAlwaysShowWindow;
    private bool _IsAutoStart;
    private bool _IsCountDown;
    private bool _IsSummaryPopup;
    private int _OvertimeRemindInterval;
    /// <summary>
    /// The sound and time objects start non-null so bindings have something to use before
    /// initialization. PopulateField replaces the time objects but only changes the sound objects
    /// in place.
    /// </summary>
    private SoundValue<OvertimeSounds> _OvertimeSound = new();
    private IMvxCommand? _SaveCommand;
    private OvertimeMode _SelectedOvertimeMode;
    private SoundValue<TotalSounds> _TotalSound = new();
    private TimeValue _TotalTimeValue = new(0);
    private SoundValue<WarningSounds> _WarningSound = new();
    private TimeValue _WarningTimeValue = new(0);
    #endregion

    public CountDownSettingsViewModel()
    {
        // Subscribes before PopulateField runs; PopulateField takes the handler off while it loads
        // the fields.
        PropertyChanged += CountDownSettingsViewModel_PropertyChanged;
    }

    #region Public Properties
    public bool IsCountDown
    {
        get => _IsCountDown;
        set => this.SetProperty(ref _IsCountDown, value);
    }
    public TimeValue TotalTimeValue
    {
        get => _TotalTimeValue;
        set => this.SetProperty(ref _TotalTimeValue, value);
    }
    public TimeValue WarningTimeValue
    {
        get => _WarningTimeValue;
        set => this.SetProperty(ref _WarningTimeValue, value);
    }
    public SoundValue<TotalSounds> TotalSound
    {
        get => _TotalSound;
        set => this.SetProperty(ref _TotalSound, value);
    }
    public SoundValue<WarningSounds> WarningSound
    {
        get => _WarningSound;
        set => this.SetProperty(ref _WarningSound, value);
    }
    /// <summary>
    /// Returns the enum type itself, not a value; SelectedOvertimeMode holds the chosen member.
    /// </summary>
    public Type OvertimeModeValue => typeof(OvertimeMode);
    public OvertimeMode SelectedOvertimeMode
    {
        get => _SelectedOvertimeMode;
        set => this.SetProperty(ref _SelectedOvertimeMode, value);
    }
    public SoundValue<OvertimeSounds> OvertimeSound
    {
        get => _OvertimeSound;
        set => this.SetProperty(ref _OvertimeSound, value);
    }
    public int OvertimeRemindInterval
    {
        get => _OvertimeRemindInterval;
        set => this.SetProperty(ref _OvertimeRemindInterval, value);
    }
    public bool IsAutoStart
    {
        get => _IsAutoStart;
        set => this.SetProperty(ref _IsAutoStart, value);
    }
    public bool IsSummaryPopup
    {
        get => _IsSummaryPopup;
        set => this.SetProperty(ref _IsSummaryPopup, value);
    }
    public bool IsAlwaysShowWindow
    {
        get => _IsAlwaysShowWindow;
        set => this.SetProperty(ref _IsAlwaysShowWindow, value);
    }
    /// <summary>
    /// Created on first access and reused after that. SaveSetting finishes first; the Close and
    /// Navigate tasks are discarded, so Navigate is issued without waiting for the close to finish.
    /// </summary>
    public IMvxCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new MvxCommand(() =>
        {
            SaveSetting();
            _ = Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
            _ = Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CountDownViewModel>();
        }
    ));
    #endregion

    #region Public Methods
    public async override Task InitializeViewModel()
    {
        await base.InitializeViewModel();
        // Runs after the base initialization completes, so the stored values reload on every
        // initialization.
        PopulateField();
    }
    #endregion

    #region Private Methods
    private void PopulateField()
    {
        // Removing before the fields load and adding after keeps the loaded warning time, and keeps
        // exactly one subscription even if the view model is initialized more than once.
        PropertyChanged -= CountDownSettingsViewModel_PropertyChanged;
        // Settings are read once into a local, and auto-start is read separately from the
        // application settings.
        var setting = UserSettings.Get();
        IsAutoStart = Properties.Settings.Default.IsAutoStart;
        TotalTimeValue = new TimeValue(setting.TotalTime);
        WarningTimeValue = new TimeValue(setting.WarningTime);
        IsCountDown = setting.IsCountDown;
        IsSummaryPopup = setting.IsSummaryPopup;
        IsAlwaysShowWindow = setting.IsAlwaysShowWindow;
        PropertyChanged += CountDownSettingsViewModel_PropertyChanged;
        // These values are set after the handler is back on, but it reacts only to IsCountDown, so
        // they leave the warning time alone.
        TotalSound.IsSoundEnabled = setting.IsTotalSoundEnabled;
        TotalSound.SelectedSound = setting.TotalSound;
        WarningSound.IsSoundEnabled = setting.IsWarningSoundEnabled;
        WarningSound.SelectedSound = setting.WarningSound;
        SelectedOvertimeMode = setting.OvertimeMode;
        OvertimeSound.IsSoundEnabled = setting.IsOvertimeSoundEnabled;
        OvertimeSound.SelectedSound = setting.OvertimeSound;
        OvertimeRemindInterval = setting.OvertimeRemindInterval;
    }

    private void CountDownSettingsViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IsCountDown))
        {
            // Changes the existing warning object's Value instead of assigning WarningTimeValue,
            // so this class raises no PropertyChanged for WarningTimeValue here. For example, a
            // total of 300 and a warning of 60 become 300 and 300 after IsCountDown is toggled.
            _WarningTimeValue.Value = _TotalTimeValue.Value;
        }
    }

    private void SaveSetting()
    {
        // Arguments must follow the UserSettings constructor's parameter order; several booleans
        // sit side by side, so a swapped pair would still compile.
        var settings = new UserSettings(
            IsCountDown,
            IsSummaryPopup,
            IsAlwaysShowWindow,
            TotalTimeValue.Value,
            TotalSound.IsSoundEnabled,
            TotalSound.SelectedSound,
            WarningTimeValue.Value,
            WarningSound.IsSoundEnabled,
            WarningSound.SelectedSound,
            SelectedOvertimeMode,
            OvertimeSound.IsSoundEnabled,
            OvertimeSound.SelectedSound,
            OvertimeRemindInterval
        );
        // The JSON setting holds the timer values while auto-start is a setting of its own.
        Properties.Settings.Default.SetJsonSetting(nameof(Properties.Settings.CountDownSettings), settings, false);
        Properties.Settings.Default.IsAutoStart = IsAutoStart;
        // One Save persists both the JSON setting and IsAutoStart, so it must come after both
        // assignments.
        Properties.Settings.Default.Save();
    }
    #endregion

}
