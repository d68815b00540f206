/*
 * Backs the design tools settings dialog. It builds one selectable entry per tool kind offered for
 * the host application's version, then loads saved JSON settings into the auto-start flag, unit
 * and selections. The save command writes them back under the same key, publishes them in a
 * message on the main thread, and closes the dialog. InitializeViewModel must run before the
 * selections reflect stored settings.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.ViewModels.Modules;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.DesignTools.ViewModels;

public class DesignToolsSettingsViewModel : MetroDialogModel {
    private bool _isAutoStart;
    private IMvxCommand _saveCommand;
    private Unit _unit;
    readonly System.Type _unitType;
    private readonly ObservableCollection<DesignToolsKindSelector> _designToolsKinds;

    public DesignToolsSettingsViewModel() {
        this._unitType = typeof(Unit);
        var applicationVersion = VersionHelper.GetVersion(Mvx.IoCProvider.Resolve<IAddin>().Application);
        this.Header = Properties.Resources.DesignToolsSettings_Title;
        // Only kinds offered for this version get a selector, so a stored kind with no selector is
        // dropped on the next save.
        var models = BasicViewModel.CreateViewModels(applicationVersion).Select(model => new DesignToolsKindSelector(model.Kind));
        _designToolsKinds = [.. models];
    }
    public bool IsAutoStart {
        get { return _isAutoStart; }
        set { SetProperty(ref _isAutoStart, value); }
    }

    public System.Type UnitType {
        get { return this._unitType; }
    }

    public Unit Unit {
        get { return _unit; }
        set { SetProperty(ref _unit, value); }
    }

    public ObservableCollection<DesignToolsKindSelector> DesignToolsKinds {
        get { return _designToolsKinds; }
    }
    public IMvxCommand SaveCommand
        => _saveCommand ??= new MvxCommand(Save);
    public override async Task InitializeViewModel() {
        await base.InitializeViewModel();

        UserSettings userSettings = SettingsHelper.LoadJsonSetting<UserSettings>(Properties.Settings.Default, "TaskPaneUserSettings", false, null);
        IsAutoStart = userSettings.IsAutoStart;
        Unit = userSettings.Unit;
        // A null VisibilityKinds list selects every kind; an empty list selects none.
        foreach (var model in DesignToolsKinds)
            model.IsSelected = userSettings.VisibilityKinds == null || userSettings.VisibilityKinds.Contains(model.Value);
    }

    private void Save() {
        // Saving with nothing selected stores an empty list, not null, so the next load selects no
        // kinds.
        UserSettings userSettings = new UserSettings(
            IsAutoStart,
            Unit,
            DesignToolsKinds?.Where(s => s.IsSelected).Select(s => s.Value).ToList());

        SettingsHelper.SaveJsonSetting(Properties.Settings.Default, "TaskPaneUserSettings", userSettings, false);

        AsyncDispatcher.ExecuteOnMainThreadAsync(() => {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new DesignToolsSettingsMessage(this, userSettings));
        }, true);

        Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
    }
}
