/*
 * First setup step, shown when no valid executable exists. One command opens the download page
 * through UrlHelper, and the other asks the parent dialog to move to the FileAdd step.
 */
using System;
using garriTra.Helpers.WebHelper;
using MvvmCross.Commands;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItNotExistViewModel : BasicZoomItViewModel
    {
        #region Command

        private IMvxCommand _downloadCommandCommand;
        private IMvxCommand _stepCommand;

        #endregion

        public ZoomItNotExistViewModel()
        {
            // Fixed download page address, exposed for binding and opened by the download command.
            DownloadZoomItUrl = "https://docs.microsoft.com/en-us/sysinternals/downloads/zoomit";
            ZoomItKind = ZoomItKind.NotExist;
        }

        #region Property

        public IMvxCommand NextStepCommand =>
            _stepCommand ?? (_stepCommand = new MvxCommand(new Action(ExecuteNextStepCommand)));

        #endregion

        public string DownloadZoomItUrl { get; }

        public IMvxCommand DownLoadCommandCommand =>
            _downloadCommandCommand ?? (_downloadCommandCommand =
                new MvxCommand(new Action(ExecuteDownLoadCommandCommandAction)));

        private void ExecuteNextStepCommand()
        {
            // Moves on to the step where the user supplies the downloaded file.
            ParentViewModel.SetViewState(ZoomItKind.FileAdd);
        }

        private void ExecuteDownLoadCommandCommandAction()
        {
            UrlHelper.OpenUrl(DownloadZoomItUrl);
        }
    }
}
