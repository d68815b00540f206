/*
 * View model for the theme library dialog. It sets up the base library view model for theme
 * content and adds a command that downloads a theme and opens it in PowerPoint. Running the
 * command shows a progress dialog while the download runs. The downloaded file is then opened as
 * an untitled presentation. If opening fails, the file is deleted, and usage is reported only
 * after the file has opened.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.ThemeLibrary.Models;
using garriTra.Plugins.ThemeLibrary.Properties;
using garriTra.Plugins.ThemeLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using System;
using System.Threading;

namespace garriTra.Plugins.ThemeLibrary.ViewModels.ThemeLibrary
{
    /// <summary>
    /// 主题素材库视图模型
    /// </summary>
    public partial class ThemeLibraryViewModel : LibraryViewModel
    {
        #region 构造函数

        /// <summary>
        /// 初始化<see cref="ThemeLibraryViewModel"/>类的新实列
        /// </summary>
        public ThemeLibraryViewModel() : this(null, null, null)
        {

        }
        /// <summary>
        /// 初始化<see cref="ThemeLibraryViewModel"/>类的新实列
        /// </summary>
        /// <param name="dialogCoordinator"></param>
        public ThemeLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            this.Header = Resources.RibbonButtonThemeLibrary_Label;
            this.ViewType = typeof(ThemeLibraryView);
            this.ResourceType = garriTra.Models.Content.ContentType.Theme;
            this.UniformLayout = new UniformLayoutModel(2, 5, 186, 104);
        }

        #endregion //构造函数

        #region 属性

        #region DownloadThemeCommand

        private RelayCommand<ContentFileInfo> _downloadThemeCommand;

        public RelayCommand<ContentFileInfo> DownloadThemeCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding gets the
                // same instance.
                return _downloadThemeCommand ?? (_downloadThemeCommand = new RelayCommand<ContentFileInfo>(ExecuteDownloadThemeCommand));
            }
        }

        /// <summary>
        /// The method is async void because the command's delegate returns nothing. Failures go to
        /// the progress helper, which also receives the error text built from the file id.
        /// </summary>
        private async void ExecuteDownloadThemeCommand(ContentFileInfo fileInfo)
        {
            // A default token can never be signalled, so the download runs without a cancellation
            // path.
            var token = new CancellationToken();

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(this.DialogCoordinator, this, garriTra.Controls.Properties.Resources.Downloading,
            garriTra.Controls.Properties.Resources.PleaseBePatient,
            async controller =>
            {
                var id = fileInfo.Id;
                var key = fileInfo.Key;
                var fileUrl = fileInfo.FileUrl;

                // The download is awaited and returns the local path of the saved theme file.
                var filePath = await DownloadContent(id, key, token: token);


                //尝试打开文件时发生异常应该删除文件
                try
                {
                    // With Untitled set to true, PowerPoint opens the file as a new untitled
                    // presentation, so a save asks for a name instead of writing over the
                    // downloaded copy.
                    this.Application.Presentations.Open(filePath,
                        Untitled: MsoTriState.msoTrue, 
                        WithWindow: MsoTriState.msoTrue);
                }
                catch (Exception)
                {
                    FileHelper.TryDeleteFile(filePath);

                    // Rethrowing after the cleanup passes the original exception on to the
                    // progress helper.
                    throw;
                }

                // Reached only when Open succeeds. The event name carries the content key, and the
                // id is the reported value.
                Session.ReportUsage("garriTra.Plugins.ThemeLibrary", $"Download.{key}", id);
            }, $"download theme error with id: {fileInfo.Id}", null);
        }

        #endregion DownloadThemeCommand

        #endregion //Public Properties
    }
}
