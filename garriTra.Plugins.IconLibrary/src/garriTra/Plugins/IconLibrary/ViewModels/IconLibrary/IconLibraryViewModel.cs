/*
 * Drives the icon library panel: it downloads a chosen icon and either places it on the slide in
 * view or swaps it into the current selection. Both commands run inside a progress dialog and add
 * an undo entry before touching the presentation. If the change throws, they delete the downloaded
 * file, and they report usage only after success. A selection-change handler keeps the two
 * commands mutually exclusive, and the shared _appChange flag makes it ignore selection changes
 * the plugin causes itself.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Web.Session;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Plugins.IconLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;
using System.Threading;
using System.Windows;

namespace garriTra.Plugins.IconLibrary.ViewModels.IconLibrary
{
    /// <summary>
    /// IconLibraryViewModel
    /// </summary>
    public class IconLibraryViewModel : LibraryViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IconLibraryViewModel() : this(null)
        {

        }
        /// <summary>
        /// Constructor
        /// </summary>
        public IconLibraryViewModel(IDialogCoordinator dialogCoordinator)
          : base(dialogCoordinator)
        {
            Header = Properties.Resources.IconLibrary;
            ContentType = typeof(IconLibraryView);
            UniformLayout = new UniformLayoutModel(6, 8, 62f, 62f, 32f, 32f);
            ResourceType = garriTra.Models.Content.ContentType.Icon;
        }

        /// <summary>
        /// 插入命令
        /// </summary>
        public RelayCommand<ItemModel> InsertIconCommand { get { return _insertIconCommand ?? (_insertIconCommand = new RelayCommand<ItemModel>(ExecuteInsertIconCommand, CanExecuteInsertIconCommand)); } }
        private async void ExecuteInsertIconCommand(ItemModel item)
        {
            // A default CancellationToken is never signaled, so the download cannot be cancelled
            // from here.
            var token = default(CancellationToken);
            await DialogCoordinator.ShowSimpleProgressAsync(this, Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient, async controller =>
            {
                // The slide is resolved before the download starts, so with no slide in view the
                // command throws without fetching anything.
                var slide = ActiveWindow.Selection.GetViewSlide();
                if (slide == null)
                {
                    throw new Exception(Controls.Properties.Resources.Library_ViewSlideError);
                }
                var file = item.DefaultFile;
                var id = item.Id;
                var filePath = await Session.Instance.DownloadContent(id, file, token);
                // If inserting fails, the downloaded file is deleted and the exception rethrown so
                // the progress dialog call sees the failure; usage is then not reported.
                try
                {
                    UndoHelper.NewUndoEntry(Application);
                    InsertIconToSlide(slide, filePath);
                }
                catch (Exception)
                {
                    FileHelper.DeleteFile(filePath);
                    throw;
                }
                Session.Instance.ReportUsage("garriTra.Plugins.IconLibrary", "Insert", id);
            }, string.Format("insert icon error with id: {0}", item.UniqueId), token);
        }
        private void InsertIconToSlide(object slide, string filePath)
        {
            // Set around the edit so Application_WindowSelectionChange returns early for the
            // selection changes the insertion itself triggers.
            _appChange = true;
            var text = File.ReadAllText(filePath).DecompressString();
            var iconShape = ShapeXmlHelper.InsertIconGeneric(slide, text);
            // The null-conditional calls skip aligning and copying when no shape was created;
            // otherwise the shape is centered on the slide on both axes and then copied to the
            // clipboard.
            iconShape?.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
            iconShape?.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
            iconShape?.Copy();
            _appChange = false;
        }
        /// <summary>
        /// Returns the flag last set by the selection handler.
        /// </summary>
        private bool CanExecuteInsertIconCommand(ItemModel item)
        {
            return _canInsert;
        }

        /// <summary>
        /// 替换命令
        /// </summary>
        public RelayCommand<ItemModel> ReplaceIconCommand { get { return _replaceIconCommand ?? (_replaceIconCommand = new RelayCommand<ItemModel>(ExecuteReplaceIconCommand, CanExecuteReplaceIconCommand)); } }
        private async void ExecuteReplaceIconCommand(ItemModel item)
        {
            var token = default(CancellationToken);
            await DialogCoordinator.ShowSimpleProgressAsync(this, Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient, async controller =>
            {
                // Unlike insert, replace checks no slide first, since it works on the active
                // window's selection.
                var file = item.DefaultFile;
                var id = item.Id;
                var filePath = await Session.Instance.DownloadContent(id, file, token);
                try
                {
                    UndoHelper.NewUndoEntry(Application);
                    ReplaceIconWithSelection(filePath);
                }
                catch (Exception)
                {
                    FileHelper.DeleteFile(filePath);
                    throw;
                }
                Session.Instance.ReportUsage("garriTra.Plugins.IconLibrary", "Replace", id);
            }, string.Format("replace icon error with id: {0}", item.UniqueId), token);
        }
        private void ReplaceIconWithSelection(string filePath)
        {
            _appChange = true;
            var text = File.ReadAllText(filePath).DecompressString();
            ShapeXmlHelper.ReplaceIcon(Application.ActiveWindow.Selection, text);
            _appChange = false;
        }
        private bool CanExecuteReplaceIconCommand(ItemModel item)
        {
            return _canReplace;
        }

        /// <summary>
        /// Matches the signature of EApplication_WindowSelectionChangeEventHandler.
        /// </summary>
        void Application_WindowSelectionChange(Selection sel)
        {
            if (_appChange) return;
            var range = sel.GetSelectedShapeRange(true);
            // A null range makes the lifted comparison false, so with nothing selected replace is
            // off and insert on; a range of 2 shapes enables replace and disables insert.
            _canReplace = range?.Count >= 1;
            _canInsert = !_canReplace;
            // Raising CanExecuteChanged makes bound controls query the CanExecute methods again.
            ReplaceIconCommand.RaiseCanExecuteChanged();
            InsertIconCommand.RaiseCanExecuteChanged();
        }
    }
}
