/*
 * Backs a dialog that exports the active PowerPoint presentation as a video. Three fixed presets
 * and one editable settings object hold the export values. Choosing a preset copies its values
 * into the editable object, and any edit to that object selects the preset it now equals, or
 * Custom. InitializeViewModel must run before the command, because it loads the saved values,
 * hooks the change handler and sets the file filter. The save-as command asks for a target path,
 * starts the export, polls its status until it ends and then stores the settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.ExportVideo.Models;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;
using Microsoft.Office.Interop.PowerPoint;
using Version = garriTra.Helpers.ApplicationHelper.Version;

namespace garriTra.Plugins.ExportVideo.ViewModels
{
    public class ExportVideoViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// These presets are only ever read, by CopySettingsFrom and by the comparison in
        /// OnViewModelChanged, so edits in the dialog never change them.
        /// </summary>
        private readonly ExportVideoSettings customQualitySetting;
        private readonly ExportVideoSettings lowQualitySetting;
        private readonly ExportVideoSettings presentationQualitySetting;
        /// <summary>
        /// This is the one object the dialog edits and the export reads; presets reach it by
        /// copying values, not by replacing it.
        /// </summary>
        private ExportVideoSettings exportVideoSetting;
        private bool isOpenExplorerAfterDone;
        private IMvxCommand saveAsCommand;

        private ExportVideoPreset selectedSetting;

        /// <inheritdoc />
        public ExportVideoViewModel()
        {
            // The presets differ only in their second argument (480, 720 or 1080); all their other
            // values are the same.
            this.customQualitySetting = new ExportVideoSettings(ExportVideoPreset.InternetQuality, 720, 30, 100, 5, true);
            this.lowQualitySetting = new ExportVideoSettings(ExportVideoPreset.LowQuality, 480, 30, 100, 5, true);
            this.presentationQualitySetting = new ExportVideoSettings(ExportVideoPreset.PresentationQuality, 1080, 30, 100, 5, true);

            this.selectedSetting = ExportVideoPreset.InternetQuality;
            this.Title = "";
            // It starts with every value null and gets its values when LoadSetting is called on it
            // during InitializeViewModel.
            this.exportVideoSetting = new ExportVideoSettings(null, null, null, null, null, null);
        }

        public Type ExportVideoPresetType => typeof(ExportVideoPreset);

        public ExportVideoPreset SelectedSetting
        {
            get => this.selectedSetting;
            set
            {
                // SetProperty returns false when the value is unchanged, so picking the current
                // preset again copies nothing and keeps any edits.
                if (!this.SetProperty(ref this.selectedSetting, value) )
                {
                    return;
                }

                this.UpdateQualitySettings(value);
            }
        }

        public ExportVideoSettings ExportVideoSetting
        {
            get => this.exportVideoSetting;
            set => this.SetProperty(ref this.exportVideoSetting, value);
        }

        public bool IsOpenExplorerAfterDone
        {
            get => this.isOpenExplorerAfterDone;
            set => this.SetProperty(ref this.isOpenExplorerAfterDone, value);
        }

        public string DialogTitle
        {
            get => "导出视频";
        }


        public string DialogFilter { get; set; }

        /// <summary>
        /// The command is created on first read and reused after that, so every binding gets the
        /// same instance.
        /// </summary>
        public IMvxCommand SaveAsCommand => this.saveAsCommand ??
                                            (this.saveAsCommand = new MvxAsyncCommand(this.ExportAsVideoAsync));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            this.LoadSettings();

            // A null Application gives a null version, and the lifted > then yields false, so an
            // unknown version gets ExportVideo_Filter13 just as 2010 and earlier do.
            Version? version = this.Application?.GetVersion();
            this.DialogFilter = version > Version.PowerPoint2010
                ? Properties.Resources.ExportVideo_Filter10
                : Properties.Resources.ExportVideo_Filter13;
        }

        private async Task ExportAsVideoAsync()
        {
            string presentationName = this.ActivePresentation?.Name;
            // Appending "" turns the null from GetFileNameWithoutExtension into an empty string
            // when no presentation is open.
            string defaultFileName = Path.GetFileNameWithoutExtension(presentationName) + "";

            Presentation presentation = this.ActivePresentation;
            if (presentation != null)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = this.DialogFilter;
                dialog.Title = this.DialogTitle;
                dialog.InitialDirectory = presentation.Path;
                dialog.FileName = defaultFileName;

                // Cancelling returns here, before SaveSettings, so nothing is stored; with no
                // presentation open the settings are still saved below.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // GetFullPath makes the chosen name absolute, and Explorer later opens this same
                // path.
                string fileName = Path.GetFullPath(dialog.FileName);

                await this.Try(
                    async controller =>
                    {
                        controller.SetTitle("");
                        controller.SetMessage("正在导出视频....");
                        // CreateVideo only starts the export and returns while the file is written
                        // in the background, so the outcome has to be read from CreateVideoStatus.
                        presentation.CreateVideo(
                            fileName,
                            this.ExportVideoSetting.UseTimingsAndNarrations,
                            this.ExportVideoSetting.DefaultSlideDuration,
                            this.ExportVideoSetting.VertResolution,
                            this.ExportVideoSetting.FramesPerSecond,
                            this.ExportVideoSetting.Quality);

                        PpMediaTaskStatus status;
                        do
                        {
                            // The status is checked once a second; the delay observes the
                            // cancellation token, so cancelling ends the wait with an exception
                            // rather than a status.
                            await Task.Delay(1000, this.CancellationTokenSource.Token);
                            status = presentation.CreateVideoStatus;
                        }
                        // Any status other than done or failed, such as queued or in progress,
                        // keeps the loop running.
                        while (status != PpMediaTaskStatus.ppMediaTaskStatusDone &&
                               status != PpMediaTaskStatus.ppMediaTaskStatusFailed);

                        if (status == PpMediaTaskStatus.ppMediaTaskStatusDone && this.IsOpenExplorerAfterDone)
                        {
                            WindowsExplorerHelper.OpenFilePath(fileName);
                        }

                        if (status == PpMediaTaskStatus.ppMediaTaskStatusFailed)
                        {
                            await this.ShowMessageAsyncEx("", "", MessageDialogStyle.AffirmativeAndNegative, null);
                        }
                    },
                    "");
            }

            this.SaveSettings();
        }

        private void OnViewModelChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            // This runs on each property change of ExportVideoSetting. Each preset is compared
            // with the current values in turn, and the first match wins. When none matches, Custom
            // is chosen, and because Custom copies nothing the user's values stay as typed.
            if (Equals(this.lowQualitySetting, this.ExportVideoSetting))
            {
                this.SelectedSetting = ExportVideoPreset.LowQuality;
            }
            else if (Equals(this.customQualitySetting, this.ExportVideoSetting))
            {
                this.SelectedSetting = ExportVideoPreset.InternetQuality;
            }
            else if (Equals(this.presentationQualitySetting, this.ExportVideoSetting))
            {
                this.SelectedSetting = ExportVideoPreset.PresentationQuality;
            }
            else
                this.SelectedSetting = ExportVideoPreset.Custom;
        }

        private void LoadSettings()
        {
            if (this.ExportVideoSetting != null)
            {
                // Removing the handler before adding it keeps a single subscription if
                // initialization runs more than once.
                this.ExportVideoSetting.PropertyChanged -= this.OnViewModelChanged;
                this.ExportVideoSetting.PropertyChanged += this.OnViewModelChanged;
                // The handler is hooked before loading, so any change notifications raised while
                // loading already select the matching preset.
                this.ExportVideoSetting.LoadSetting();
            }

            this.IsOpenExplorerAfterDone = Properties.Settings.Default.IsOpenExplorerAfterExportVideo;
        }

        private void SaveSettings()
        {
            this.ExportVideoSetting?.SaveSetting();
            Properties.Settings.Default.IsOpenExplorerAfterExportVideo = this.IsOpenExplorerAfterDone;
            // Save writes the user settings to storage; without it the assignment above lasts only
            // for this run.
            Properties.Settings.Default.Save();
        }

        private void UpdateQualitySettings(ExportVideoPreset preset)
        {
            switch (preset)
            {
                // Custom leaves the current values as the user set them, and any other unlisted
                // value falls to default and does the same.
                case ExportVideoPreset.Custom:
                    break;
                case ExportVideoPreset.LowQuality:
                    this.CopySettingsFrom(this.lowQualitySetting);
                    break;
                case ExportVideoPreset.InternetQuality:
                    // InternetQuality takes its values from customQualitySetting, the preset built
                    // with 720 in the constructor.
                    this.CopySettingsFrom(this.customQualitySetting);
                    break;
                case ExportVideoPreset.PresentationQuality:
                    this.CopySettingsFrom(this.presentationQualitySetting);
                    break;
                default:
                    break;
            }
        }

        private void CopySettingsFrom(ExportVideoSettings source)
        {
            // Values are copied into the existing object rather than replacing it. That keeps the
            // PropertyChanged handler from LoadSettings attached and never hands a preset object
            // to the editor.
            this.exportVideoSetting.FramesPerSecond = source.FramesPerSecond;
            this.exportVideoSetting.VertResolution = source.VertResolution;
            this.exportVideoSetting.UseTimingsAndNarrations = source.UseTimingsAndNarrations;
            this.exportVideoSetting.DefaultSlideDuration = source.DefaultSlideDuration;
            this.exportVideoSetting.Quality = source.Quality;
            // The preset is one of the values Equals compares, so it comes along for the choice to
            // stay on the preset.
            this.exportVideoSetting.ExportVideoPreset = source.ExportVideoPreset;
        }
    }
}
