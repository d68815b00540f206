/*
 * Backs a PowerPoint "export as video" dialog. It keeps one editable ExportVideoSetting in step
 * with a preset selector, asks the user for a target file, and starts the presentation's video
 * export behind a cancelable progress dialog. Choosing a preset copies that preset's values into
 * the editable setting. Any change to the editable setting is matched back against the three fixed
 * presets, and falls back to Custom when none matches. InitializeViewModel wires the change
 * handler, loads stored values and sets the save-dialog filter that the save command later uses.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Extensions;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Profile;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.Security.Properties;
using garriTra.Plugins.Security.Views;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Plugins.Security.ViewModels.Export.ExportVideo
{
    public partial class ExportVideoViewModel : MetroFuncWindowModel
    {
        public ExportVideoViewModel() : this(null) { }

        public ExportVideoViewModel(IDialogCoordinator dialogCoordinator = null) 
            : base(dialogCoordinator)
        {
            _customQuality = new ExportVideoSetting();
            // The three fixed presets differ only in the number passed after the preset (720, 480
            // and 1080); every other argument is the same.
            _internetQuality = new ExportVideoSetting(ExportVideoPreset.InternetQuality, 720, 30, 100, 5, true);
            _lowQuality = new ExportVideoSetting(ExportVideoPreset.LowQuality, 480, 30, 100, 5, true);
            _presentationQuality = new ExportVideoSetting(ExportVideoPreset.PresentationQuality, 1080, 30, 100, 5, true);
            _exportVideoSetting = new ExportVideoSetting();
            // Assigning the field directly skips the setter, so ChangeSetting does not run here
            // and the editable setting keeps its defaults until LoadSetting or a later selection.
            _selectedSetting = ExportVideoPreset.InternetQuality;
            Header = Resources.RibbonButtonExportVideo_Label;
            ContentType = typeof(ExportVideoView);
        }

        public Type ExportVideoPresetType
        {
            get { return typeof(ExportVideoPreset); }
        }

        public ExportVideoPreset SelectedSetting
        {
            get { return _selectedSetting; }
            set
            {
                // Set returns false when the value is unchanged, so picking the already selected
                // preset does not copy its values again.
                if (Set(() => SelectedSetting, ref _selectedSetting, value))
                {
                    ChangeSetting(value);
                }
            }
        }

        public ExportVideoSetting ExportVideoSetting
        {
            get { return _exportVideoSetting; }
            set { Set(() => ExportVideoSetting, ref _exportVideoSetting, value); }
        }

        // Save As
        public RelayCommand SaveAsCommand
        {
            get { return _saveAsCommand ?? (_saveAsCommand = new RelayCommand(ExecuteSaveAsCommand)); }
        }
        public string DialogTitle
        {
            get { return Controls.Properties.Resources.SaveAsTo; }
        }

        public override void InitializeViewModel(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            base.InitializeViewModel(application);
            // Subscribing before LoadSetting lets the loaded values reselect a matching preset, or
            // Custom, through the handler below.
            ExportVideoSetting.PropertyChanged += ExportVideoSetting_PropertyChanged;
            ExportVideoSetting.LoadSetting();

            var version = VersionHelper.GetVersion(Application);
            // The version is compared as an integer: 14 or lower gets the older filter string,
            // anything higher gets the newer one.
            DialogFilter = (int)version <= 14 ? Resources.ExportVideo_Filter10 : Resources.ExportVideo_Filter13;
        }

        /// <summary>
        /// Runs on every property change of the editable setting. The checks run in the order Low,
        /// Internet, Presentation, so the first preset that compares equal is selected. Any other
        /// combination becomes Custom.
        /// </summary>
        void ExportVideoSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_lowQuality.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.LowQuality;
                return;
            }
            if (_internetQuality.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.InternetQuality;
                return;
            }
            if (_presentationQuality.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.PresentationQuality;
                return;
            }
            SelectedSetting = ExportVideoPreset.Custom;
        }

        private void ChangeSetting(ExportVideoPreset exportVideoPreset)
        {
            switch (exportVideoPreset)
            {
                case ExportVideoPreset.LowQuality:
                    SetSetting(_lowQuality);
                    break;
                case ExportVideoPreset.InternetQuality:
                    SetSetting(_internetQuality);
                    break;
                case ExportVideoPreset.PresentationQuality:
                    SetSetting(_presentationQuality);
                    break;
                // Custom copies nothing, so values the user typed stay as they are.
                case ExportVideoPreset.Custom:
                    break;
            }
        }

        /// <summary>
        /// Copies field by field into the existing instance rather than replacing it, so the
        /// PropertyChanged subscription made in InitializeViewModel stays attached.
        /// </summary>
        public void SetSetting(ExportVideoSetting setting)
        {
            _exportVideoSetting.FramesPerSecond = setting.FramesPerSecond;
            _exportVideoSetting.VertResolution = setting.VertResolution;
            _exportVideoSetting.UseTimingsAndNarrations = setting.UseTimingsAndNarrations;
            _exportVideoSetting.DefaultSlideDuration = setting.DefaultSlideDuration;
            _exportVideoSetting.Quality = setting.Quality;
        }

        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();
        }

        private async void ExecuteSaveAsCommand()
        {
            // The suggested file name keeps the presentation's base name and swaps the extension,
            // for example "Deck.pptx" becomes "Deck.mp4".
            var saveFileName = Path.GetFileNameWithoutExtension(ActivePresentation.Name) + ".mp4";
            var dlg = new SaveFileDialog
            {
                Title = DialogTitle,
                Filter = DialogFilter,
                InitialDirectory = ActivePresentation.Path,
                FileName = saveFileName
            };

            // Any dialog result other than OK returns without exporting.
            if (dlg.ShowDialog() != DialogResult.OK) return;
            var saveFilePath = dlg.FileName;

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this,
                Controls.Properties.Resources.Exporting, Controls.Properties.Resources.PleaseBePatient,
                async controller =>
                {
                    controller.SetCancelable(true);
                    // CreateVideo only starts the export. The loop below polls CreateVideoStatus
                    // every 500 ms to learn when it ends.
                    ActivePresentation.CreateVideo(saveFilePath, ExportVideoSetting.UseTimingsAndNarrations,
                        ExportVideoSetting.DefaultSlideDuration, ExportVideoSetting.VertResolution,
                        ExportVideoSetting.FramesPerSecond, ExportVideoSetting.Quality);

                    bool isFinish;
                    do
                    {
                        if (controller.IsCanceled) break;
                        // isFinish is true while the status is neither Done nor Failed, so the
                        // loop keeps waiting while the export is still running. A cancel breaks
                        // out before the next delay.
                        isFinish = ActivePresentation.CreateVideoStatus != Microsoft.Office.Interop.PowerPoint.PpMediaTaskStatus.ppMediaTaskStatusDone &&
                                   ActivePresentation.CreateVideoStatus != Microsoft.Office.Interop.PowerPoint.PpMediaTaskStatus.ppMediaTaskStatusFailed;

                        await System.Threading.Tasks.Task.Delay(500);
                    } while (isFinish);

                    // After a cancel the status may be neither Done nor Failed, so neither branch
                    // below runs.
                    if (ActivePresentation.CreateVideoStatus == Microsoft.Office.Interop.PowerPoint.PpMediaTaskStatus.ppMediaTaskStatusDone)
                        WindowsExplorerHelper.OpenFilePath(saveFilePath);

                    if (ActivePresentation.CreateVideoStatus ==
                        Microsoft.Office.Interop.PowerPoint.PpMediaTaskStatus.ppMediaTaskStatusFailed)
                        await DialogCoordinator.ShowMessageAsync(this, Controls.Properties.Resources.Error, Resources.ExportVideo_ErrorReason);

                    // The current values are saved after every export attempt, whether it
                    // finished, failed or was canceled.
                    ExportVideoSetting.SaveSetting();
                }, "create slide to video error.");
        }
    }
}
