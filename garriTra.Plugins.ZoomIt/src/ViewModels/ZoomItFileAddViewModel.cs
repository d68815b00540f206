/*
 * Setup step where the user picks the executable or a zip that holds it. A chosen file is checked,
 * and its executable is copied to the path ZoomItHelper.GetFilePath returns, where Plugin.ZoomIt
 * looks. A ZoomItMessage is then published so the plugin can retry its launch, and IsValidate is
 * set. The step commands ask the parent dialog to move to the Installed or NotExist step.
 */
using System;
using System.IO;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.ZoomIt.Helpers;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Plugins.ZoomIt.Properties;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItFileAddViewModel : BasicZoomItViewModel
    {
        #region Property

        /// <summary>
        /// True only after FileSetup finished every step; it starts false and stays false if any
        /// check throws.
        /// </summary>
        private bool _isValidate;

        #endregion

        #region Command

        private IMvxCommand _stepMvxCommand;
        private IMvxCommand _previousStepMvxCommand;
        private string _rootFile;
        private IMvxCommand _selectRootFileCommand;

        #endregion

        public ZoomItFileAddViewModel()
        {
            ZoomItKind = ZoomItKind.FileAdd;

            IsValidate = false;
        }

        #region Property

        public bool IsValidate
        {
            get => _isValidate;
            set => SetProperty(ref _isValidate, value);
        }

        public string RootFile
        {
            get => _rootFile;
            set => SetProperty(ref _rootFile, value);
        }

        #endregion

        #region Command

        /// <summary>
        /// Commands are built on first access and cached, so bindings always get the same instance.
        /// </summary>
        public IMvxCommand NextStepCommand =>
            _stepMvxCommand ?? (_stepMvxCommand = new MvxCommand(ExecuteStepCommand));

        public IMvxCommand NextPreviousStepCommand =>
            _previousStepMvxCommand ?? (_previousStepMvxCommand = new MvxCommand(ExecutePreviousStepCommand));

        public IMvxCommand SelectRootFileCommand
        {
            get
            {
                return _selectRootFileCommand ??
                       (_selectRootFileCommand = new MvxCommand(ExecuteSelectRootFilleCommand));
            }
        }

        private void ExecuteStepCommand()
        {
            ParentViewModel.SetViewState(ZoomItKind.Installed);
        }

        private void ExecutePreviousStepCommand()
        {
            ParentViewModel.SetViewState(ZoomItKind.NotExist);
        }

        private void ExecuteSelectRootFilleCommand()
        {
            var file = FileDialogHelper.SelectFile("(ZoomIt)|*.exe;*.zip");
            // Null means the file dialog was cancelled, and nothing changes.
            if (file is null)
                return;

            RootFile = file;
            FileSetup();
        }

        private void FileSetup()
        {
            // Each check throws with a localized message, so a failure stops before anything is
            // copied or published.
            if (!File.Exists(RootFile))
                throw new Exception(Resources.ZoomIt_FileNotExist);

            string exeFile;
            // Lower-casing makes a name like SETUP.ZIP take the same branch as setup.zip.
            switch (Path.GetExtension(RootFile).ToLowerInvariant())
            {
                case ".zip":
                    exeFile = ZoomItHelper.ExtractExe(RootFile);
                    break;
                case ".exe":
                    exeFile = RootFile;
                    break;
                default:
                    // Any extension other than .zip or .exe is rejected.
                    throw new ArgumentOutOfRangeException();
            }

            if (!ZoomItHelper.Validate(exeFile))
                throw new Exception(Resources.ZoomIt_InvalidZoomitFile);

            var userRootPath = ZoomItHelper.GetFilePath();

            // Overwrites any earlier copy at the fixed user path.
            File.Copy(exeFile, userRootPath, true);

            // Notifies subscribers, such as Plugin.OnZoomItMessage, that an executable is now in
            // place.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ZoomItMessage(this, true));

            IsValidate = true;
        }

        #endregion
    }
}
