/*
 * A dialog view model exposing a single command that opens an external website through UrlHelper.
 * The command is created on first read of its property and reused afterward, and the base class's
 * setup and teardown hooks are left empty.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Helpers.WebHelper;
using garriTra.Models.Plugin;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.ViewModels
{
    public class AboutUsViewModel : MetroFuncDialogModel
    {
        #region Constructor
        public AboutUsViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
        }
        #endregion

        #region Command        
        private RelayCommand _jumpOfficialWebsiteCommand;
        public RelayCommand JumpOfficialWebsiteCommand
        {
            get
            {
                // Caching keeps every binding that reads this property on the same command
                // instance instead of a new one per read.
                return _jumpOfficialWebsiteCommand ??
                    (_jumpOfficialWebsiteCommand = new RelayCommand(ExecuteJumpOfficialWebsiteCommand));
            }
        }
        #endregion

        #region Execute
        private void ExecuteJumpOfficialWebsiteCommand()
        {
            UrlHelper.OpenUrl("https://www.vendor.example");
        }
        #endregion

        #region Override Method
        /// <summary>
        /// This dialog needs no setup or teardown of its own.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
        public override void FinalizeViewModel()
        {
        }
        #endregion
    }
}
