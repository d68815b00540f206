/*
 * Dialog view model that shows four numbered ZoomIt images and keeps a "do not show next time"
 * flag in the settings store. Initialization reads the stored flag straight into the backing
 * field. Later changes go through the property setter, which writes the flag back. The complete
 * command closes every open ZoomItViewModel through the navigation service.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross.Commands;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItInstalledViewModel : MetroDialogModel, ISupportParentViewModel<ZoomItViewModel>
    {
        /// <summary>
        /// Indexes 0..3 give images "zoomit-vb-1.png" through "zoomit-vb-4.png", each labelled "1"
        /// through "4".
        /// </summary>
        private ObservableCollection<ZoomItem> _zoomItems = new MvxObservableCollection<ZoomItem>(Enumerable.Range(0, 4).Select(i =>
                   new ZoomItem($"zoomit-vb-{i+1}.png", $"zoomit-vb-{i+1}.png", $"{i+1}", $"{i+1}")));

        public ObservableCollection<ZoomItem> ZoomItems
        {
            get => _zoomItems;
            set => SetProperty(ref _zoomItems, value);
        }

        private bool _doNotShowNextTime;
        public bool DoNotShowNextTime
        {
            get => _doNotShowNextTime;
            set
            {
                // SetProperty returns false when the value is unchanged, so the store is written
                // only on a real change.
                if (!SetProperty(ref _doNotShowNextTime, value)) return;
                UpdateUserSettings();
            }
        }

        private IMvxCommand _completeCommand;
        public IMvxCommand CompleteCommand => _completeCommand ?? (_completeCommand = new MvxCommand(CompleteCommandMenthod));

        private void CompleteCommandMenthod()
        {
            // The close task is not awaited, so the command returns before the dialogs have
            // closed.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>().ConfigureAwait(false);
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            GetUserSettings();
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        #region ISupportParentViewModel<ZoomItViewModel> Members

        public ZoomItViewModel ParentViewModel { get; set; }

        #endregion ISupportParentViewModel<ZoomItViewModel> Members

        #region User Settings

        private void UpdateUserSettings()
        {
            // Serializes the flag to JSON under the key "UserSettings" in the ZoomIt settings
            // module.
            SettingsHelper.SetJsonValue(
                ZoomItPaths.SettingsModule,
                nameof(UserSettings),
                new UserSettings(DoNotShowNextTime));
        }

        private void GetUserSettings()
        {
            // A missing entry gives null and falls back to false. Assigning the field bypasses the
            // setter, so loading neither raises a change notification nor writes the value back.
            _doNotShowNextTime = SettingsHelper.GetJsonValue<UserSettings>(ZoomItPaths.SettingsModule,
                nameof(UserSettings))?.DoNotShowNextTime ?? false;
        }

        #endregion User Settings
    }
}
