/*
 * Backs the export-to-video dialog. It holds three fixed presets and one editable setting object,
 * and keeps the two in sync both ways. Picking a preset copies its values into the editable
 * setting, and any change to that setting re-checks it against the presets and selects the match
 * or Custom. InitializeViewModel must run before use, since it hooks the change handler, loads the
 * saved setting and picks the file filter. SaveAs asks for a path, starts PowerPoint's video
 * export, polls until it ends, then stores the setting.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.ExportVideo.Models;
using garriTra.Plugins.ExportVideo.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace garriTra.Plugins.ExportVideo.ViewModels
{
    public class ExportVideoViewModel : MetroFuncDialogModel
    {
        //声明成员变量
        private readonly ExportVideoSetting internetQualitySetting;
        private readonly ExportVideoSetting lowQualitiySetting;
        private readonly ExportVideoSetting presentationQualitySetting;
        private ExportVideoSetting exportVideoSetting;
        private IMvxCommand saveAsCommand;
        private ExportVideoPreset selectedSetting;
        private string dialogFilter;

        public ExportVideoViewModel()
        {
            //创建预设值
            lowQualitiySetting = new ExportVideoSetting(ExportVideoPreset.LowQuality, 480, 30, 100, 5, true, true);
            // The three presets share every argument except the preset kind and the 480, 720 or
            // 1080 value.
            internetQualitySetting = new ExportVideoSetting(ExportVideoPreset.InternetQuality, 720, 30, 100, 5, true, true);
            presentationQualitySetting = new ExportVideoSetting(ExportVideoPreset.PresentationQuality, 1080, 30, 100, 5, true, true);
            // Writing the field directly bypasses the SelectedSetting setter, so no values are
            // copied here.
            selectedSetting = ExportVideoPreset.InternetQuality;

            //修改标题
            Header = Resources.RibbonButtonExportVideo_Label;

            //创建ExportVideoSetting实例
            exportVideoSetting = new ExportVideoSetting();
        }

        public async override Task InitializeViewModel() 
        {
            await base.InitializeViewModel();

            //加载上一次的设置
            if (exportVideoSetting != null)
            {
                // Removing the handler before adding it keeps it attached once, even if
                // initialization runs again. It is hooked before LoadSetting so that any change
                // notifications from loading update SelectedSetting.
                exportVideoSetting.PropertyChanged -= ExportVideoSetting_PropertyChanged;
                exportVideoSetting.PropertyChanged += ExportVideoSetting_PropertyChanged;
                exportVideoSetting.LoadSetting();
            }

            //修改导出视频对话框筛选值
            var version = VersionHelper.GetVersion(Application);
            // Versions later than PowerPoint 2010 get the ExportVideo_Filter13 resource, and 2010
            // or earlier get ExportVideo_Filter10.
            DialogFilter = version > garriTra.Helpers.ApplicationHelper.Version.PowerPoint2010 ? Resources.ExportVideo_Filter13 : Resources.ExportVideo_Filter10;
        }
        private void ExportVideoSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on each change of the edited setting. If its values equal a preset, that preset
            // is selected; otherwise Custom is selected.
            if (lowQualitiySetting.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.LowQuality;
            }
            else if (internetQualitySetting.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.InternetQuality;
            }
            else if (presentationQualitySetting.Equals(ExportVideoSetting))
            {
                SelectedSetting = ExportVideoPreset.PresentationQuality;
            }
            else
            {
                SelectedSetting = ExportVideoPreset.Custom;
            }
        }

        private void ChangeSelectedSetting(ExportVideoPreset selectedSetting)
        {
            switch (selectedSetting)
            {
                case ExportVideoPreset.LowQuality:
                    SetSetting(lowQualitiySetting);
                    break;
                case ExportVideoPreset.InternetQuality:
                    SetSetting(internetQualitySetting);
                    break;
                case ExportVideoPreset.PresentationQuality:
                    SetSetting(presentationQualitySetting);
                    break;
                // Custom copies nothing, so the user's own values stay. An interim Custom
                // selection raised part-way through SetSetting also does not interrupt the copy.
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies five values into the existing object instead of replacing it, so the handler
        /// subscription and bindings stay on the same instance. IsOpenExploreAfterDone is not
        /// copied, so choosing a preset never changes it.
        /// </summary>
        public void SetSetting(ExportVideoSetting setting)
        {
            exportVideoSetting.FramesPerSecond = setting.FramesPerSecond;
            exportVideoSetting.VertResolution = setting.VertResolution;
            exportVideoSetting.UseTimingsAndNarrations = setting.UseTimingsAndNarrations;
            exportVideoSetting.DefaultSlideDuration = setting.DefaultSlideDuration;
            exportVideoSetting.Quality = setting.Quality;
        }

        public Type ExportVideoPresetType
        {
            get
            {
                return typeof(ExportVideoPreset);
            }
        }

        /// <summary>
        /// 当前选中的导出视频设置属性
        /// </summary>
        public ExportVideoPreset SelectedSetting
        {
            get { return selectedSetting; }
            // SetProperty returns false for an unchanged value, so re-selecting the current preset
            // from the change handler copies nothing, and the two handlers do not loop.
            set { if (SetProperty(ref selectedSetting, value)) ChangeSelectedSetting(value); }
        }


        /// <summary>
        /// 修改选中设置成功时通知绑定此属性的UI空间
        /// </summary>
        public ExportVideoSetting ExportVideoSetting
        {
            get { return exportVideoSetting; }
            set { SetProperty(ref exportVideoSetting, value); }
        }

        /// <summary>
        /// 指示保存用户选择路径的文件对话框的标题
        /// </summary>
        public string DialogTitle
        {
            get { return Theme.Extensions.Properties.Resources.SaveAsTo; }
        }

        /// <summary>
        /// 获取或设置保存的文件对话框显示的文本过滤器
        /// </summary>
        public string DialogFilter
        {
            get { return dialogFilter; }
            set { dialogFilter = value; }
        }

        /// <summary>
        /// 导出按钮点击的响应事件
        /// </summary>
        public IMvxCommand SaveAsCommand
        {
            // Created on first access and cached, so every read returns the same command.
            get { return saveAsCommand ?? (saveAsCommand = new MvxAsyncCommand(SaveAs)); }
        }

        private async Task SaveAs()
        {
            //保存文件到用户选择的路径
            string fileName = Path.GetFileNameWithoutExtension(ActivePresentation?.Name) + ".mp4";
            var presentation = ActivePresentation;
            if (presentation != null)
            {
                SaveFileDialog dialog = new SaveFileDialog
                {
                    Title = DialogTitle,
                    Filter = DialogFilter,
                    InitialDirectory = presentation.Path,
                    FileName = fileName
                };
                // Cancelling returns before SaveSetting, so the setting is stored only after a
                // confirmed export or when there is no presentation.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                string sPath = dialog.FileName;

                //处理文件路径，如果文件存在，则替换
                sPath = FileHelper.HandleFileName(sPath);

                //保存到用户选择的路径
                await this.Try(async controller =>
                {
                    controller.SetTitle(Theme.Extensions.Properties.Resources.Exporting);
                    controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);
                    // CreateVideo only starts the export; PowerPoint renders in the background and
                    // reports its state through CreateVideoStatus.
                    presentation.CreateVideo(sPath, ExportVideoSetting.UseTimingsAndNarrations, ExportVideoSetting.DefaultSlideDuration,
                        ExportVideoSetting.VertResolution, ExportVideoSetting.FramesPerSecond, ExportVideoSetting.Quality);
                    // Waits one second before each status check and keeps looping for any status
                    // other than Done or Failed. Cancelling the token ends the wait with an
                    // exception from Task.Delay.
                    do
                    {
                        await Task.Delay(1000, CancellationTokenSource.Token);
                    }
                    while (presentation.CreateVideoStatus != PpMediaTaskStatus.ppMediaTaskStatusDone && presentation.CreateVideoStatus != PpMediaTaskStatus.ppMediaTaskStatusFailed);

                    // Explorer opens on the new file only on success, and only if the user asked
                    // for it.
                    if (presentation.CreateVideoStatus == PpMediaTaskStatus.ppMediaTaskStatusDone && ExportVideoSetting.IsOpenExploreAfterDone)
                    {
                        WindowsExplorerHelper.OpenFilePath(sPath);
                    }

                    if (presentation.CreateVideoStatus == PpMediaTaskStatus.ppMediaTaskStatusFailed)
                    {
                        await MetroMvxViewModelHelper.ShowMessageAsyncEx(this, Theme.Extensions.Properties.Resources.Error, Resources.ExportVideo_ErrorReason,
                            MessageDialogStyle.AffirmativeAndNegative, null);
                    }
                }, "create slide to video error.");
            }

            // Because the Try call is awaited, this runs after the export has finished or failed.
            ExportVideoSetting.SaveSetting();
        }
    }
}
