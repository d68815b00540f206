/*
 * Final setup step that lists four shortcut help entries and lets the user opt out of seeing the
 * dialog again. The constructor builds the entries from numbered resource strings. The opt-out is
 * read from the ZoomItSetting JSON setting when the view model initializes, and it is written back
 * whenever the checkbox value actually changes. Plugin.CheckState reads the same setting to decide
 * whether to show the dialog on launch.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Plugins.ZoomIt.Properties;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItInstalledViewModel : BasicZoomItViewModel
    {
        #region Command

        private IMvxCommand _completeCommand;
        private bool _doNotShowNextTime;

        #endregion


        public ZoomItInstalledViewModel()
        {
            ZoomItKind = ZoomItKind.Installed;

            _zoomItems = new MvxObservableCollection<ZoomItem>();
            var resource = Resources.ResourceManager;
            // Keys are numbered from 1: i = 0 reads ZoomIt_ZoomItIcon1, ZoomIt_ZoomItCtrl1Title,
            // ZoomIt_ZoomItCtrl1Description and ZoomIt_ZoomItESC1, up to 4. The icon string is
            // parsed as WPF path geometry, so malformed markup throws here.
            for (var i = 0; i < 4; i++)
            {
                _zoomItems.Add(
                    new ZoomItem(System.Windows.Media.Geometry.Parse(resource.GetString($"ZoomIt_ZoomItIcon{i + 1}")),
                        resource.GetString($"ZoomIt_ZoomItCtrl{i + 1}Title"),
                        resource.GetString($"ZoomIt_ZoomItCtrl{i + 1}Description"),
                        resource.GetString($"ZoomIt_ZoomItESC{i + 1}")));
            }
        }

        #region Property

        private ObservableCollection<ZoomItem> _zoomItems;

        public ObservableCollection<ZoomItem> ZoomItems
        {
            get => _zoomItems;
            set => SetProperty(ref _zoomItems, value);
        }

        public bool DoNotShowNextTime
        {
            get => _doNotShowNextTime;
            set
            {
                // SetProperty returns false when the value is unchanged, so a save happens only on
                // a real change.
                if (!SetProperty(ref _doNotShowNextTime, value)) return;

                SaveDoNotshowNextTime();
            }
        }

        #endregion

        public IMvxCommand CompleteCommand =>
            _completeCommand ?? (_completeCommand = new MvxCommand(new Action(ExecuteCompleteCommandAction)));

        private void ExecuteCompleteCommandAction()
        {
            // Closes the whole dialog rather than moving to another step.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();
        }

        #region Overrides of ComplexMvxViewModel

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            LoadSettings();
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        #endregion

        private void SaveDoNotshowNextTime()
        {
            // Saved under the same key that LoadSettings and Plugin.CheckState read.
            SettingsHelper.SaveJsonSetting(Settings.Default, "ZoomItSetting", new UserSettings(DoNotShowNextTime), false);
        }

        private void LoadSettings()
        {
            var settings = SettingsHelper.LoadJsonSetting(Settings.Default, "ZoomItSetting", false, default(UserSettings));
            // Writes the backing field directly, so loading does not trigger a save.
            _doNotShowNextTime = settings.DoNotShowNextTime;
        }
    }
}
