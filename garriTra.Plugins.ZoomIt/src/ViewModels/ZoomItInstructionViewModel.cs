/*
 * Backs the dialog that shows ZoomIt instructions and stores the user's choice not to see it
 * again. The constructor records which view the base dialog model displays. When the dialog is
 * finalized, the current DoNotShowNextTime flag is wrapped in a new UserSettings and saved as JSON
 * under the "ZoomItSetting" key of the default settings.
 */
using System.ComponentModel.Composition;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Helpers.SettingsHelper;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItInstructionViewModel : MetroDialogModel
    {
        #region ctor

        public ZoomItInstructionViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // Starts from defaults: nothing saved is loaded here, so both UserSettings and
            // DoNotShowNextTime begin as false.
            UserSettings = new UserSettings();
            ViewType = typeof (Views.ZoomItInstructionView);
        }

        #endregion

        #region Implementation of IMetroDialogModel

        private bool _doNotShowNextTime;
        private UserSettings _userSettings;

        public UserSettings UserSettings
        {
            get { return _userSettings; }
            set { _userSettings = value; }
        }

        public bool DoNotShowNextTime
        {
            get { return _doNotShowNextTime; }
            set { Set(() => DoNotShowNextTime, ref _doNotShowNextTime, value); }
        }
        #endregion

        #region Overrides of MetroDialogModel
        public override void InitializeViewModel()
        {
            
        }

        public override void FinalizeViewModel()
        {
            // Saving happens only here; InitializeViewModel does nothing.
            SaveUserSettings();
        }

        #endregion

        private void SaveUserSettings()
        {
            // UserSettings is replaced with a fresh instance built from the flag before it is
            // saved, so the property matches what was written.
            SettingsHelper.SaveJsonSetting(Properties.Settings.Default, "ZoomItSetting",
                UserSettings = new UserSettings(DoNotShowNextTime), false);
        }
    }
}
