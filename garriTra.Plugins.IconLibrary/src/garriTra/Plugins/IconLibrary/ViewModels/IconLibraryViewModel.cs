/*
 * Runs an icon library panel that downloads a chosen icon and either inserts it on the slide in
 * view or swaps it into the current selection. Both commands follow the same pattern. They set a
 * processing flag, show a progress dialog while the .svg content downloads, open an undo entry,
 * read the file as compressed shape XML and route it by shape type. If that step fails they delete
 * the file, and if it succeeds they report usage. Selection changes, hooked between
 * InitializeViewModel and FinalizeViewModel, recompute two flags that, once computed, enable
 * exactly one of the two commands. The selection is read again after each dialog returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using DocumentFormat.OpenXml.Drawing;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Controls.Properties;

namespace garriTra.Plugins.IconLibrary.ViewModels
{
    public class IconLibraryViewModel:LibraryViewModel
    {
        /// <summary>
        /// While true, ExecuteRoutine ignores selection changes, so edits made by the running
        /// insert or replace leave the command states as they were.
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// Once ExecuteRoutine has run, _isSelectionEmpty is always the negation of _hasSelection.
        /// Both start false, so neither command can execute before the first selection check.
        /// </summary>
        private bool _isSelectionEmpty;
        private bool _hasSelection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IconLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            :base(dialogCoordinator, host, viewModel)
        {
            Header = Properties.Resources.IconLibrary;
            ViewType = typeof (Views.IconLibraryView);

            // These settings adapt the shared library base to icons. The default content groups
            // cover both single icons and icon sets.
            UniformLayout = Models.UiSettings.UniformLayout;
            FilterLayout = Models.UiSettings.FilterLayout;
            ResourceType = ContentType.Icon;
            DefaultContentGroups = new[] {ContentGroup.Icons, ContentGroup.IconSets};

            UploaderViewModel = new UploadIconViewModel(dialogCoordinator, host, this);
        }

        private RelayCommand<ItemModel> _insertIconCommand;
        public RelayCommand<ItemModel> InsertIconCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command is created on first access and cached. The trailing false is
                // RelayCommand's keepTargetAlive argument.
                return _insertIconCommand ?? (_insertIconCommand = new RelayCommand<ItemModel>(
                    async o =>
                    {
                        // This is set before the dialog opens so that selection events fired by
                        // the slide edits below do not re-evaluate the commands.
                        _isProcessing = true;
                        // The same token goes to both the download and the progress dialog. The
                        // source is disposed once the dialog call returns.
                        using (var token = new CancellationTokenSource())
                        {
                            await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Downloading, Resources.PleaseBePatient,
                                async controller =>
                            {
                                // Insert needs the slide shown in the active window. Without one,
                                // an exception with a localized message is thrown inside the
                                // dialog callback, before anything is downloaded.
                                var slide = SlideHelper.GetViewSlide(ActiveWindow);
                                if (slide == null)
                                {
                                    throw new Exception(Resources.Library_ViewSlideError);
                                }
                                var contentId = o.Id;
                                // An empty or whitespace path means nothing was saved. The
                                // callback then returns without touching the slide or reporting
                                // usage.
                                var file = await DownloadContent(contentId, ".svg", null, false, token.Token);
                                if (string.IsNullOrWhiteSpace(file)) return;
                                try
                                {
                                    UndoHelper.NewUndoEntry(Application);
                                    InsertIconFromFile(slide, file);
                                }
                                catch (Exception)
                                {
                                    // On a failed insert the downloaded file is removed and the
                                    // exception rethrown, so usage is reported only after a
                                    // successful insert.
                                    FileHelper.TryDeleteFile(file);
                                    throw;
                                }
                                Session.ReportUsage("ICON", "DOWNLOADED", contentId);
                            }, string.Format(Resources.Library_DownloadingP0, o.UniqueId), token);
                        }
                        // The flag is cleared after the dialog returns. The handler is then run by
                        // hand with the current selection, since changes made during processing
                        // were skipped.
                        _isProcessing = false;
                        ExecuteRoutine(ActiveWindow.Selection);
                    },
                    CanInsertIconCommandExecute, false));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertIconFromFile(object slide, string file)
        {
            // The file is read back as compressed text holding shape XML, and its shape type name
            // chooses the route below.
            var string1 = CompressorHelper.ReadCompressedStringFromFile(file);
            var shapeTypeName = ShapeXmlHelper.GetShapeTypeName(string1);
            // The shape type name picks the insert route: a:grpSp and p:grpSp go in as a group shape,
            // a:sp and p:sp as an icon. Any other name inserts nothing and raises no error.
            if (shapeTypeName == ShapeXmlHelper.AGroupShapeTypeName || shapeTypeName == ShapeXmlHelper.PGroupShapeTypeName)
            {
                ShapeXmlHelper.InsertGroupShape(slide, string1, null);
            }
            else if (shapeTypeName == ShapeXmlHelper.AShapeTypeName || shapeTypeName == ShapeXmlHelper.PShapeTypeName)
            {
                ShapeXmlHelper.InsertIcon(slide, string1);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanInsertIconCommandExecute(ItemModel o)
        {
            // Insert is enabled only when the last check found no selected shapes.
            return _isSelectionEmpty;
        }

        private RelayCommand<ItemModel> _replaceIconCommand;
        public RelayCommand<ItemModel> ReplaceIconCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _replaceIconCommand ?? (_replaceIconCommand = new RelayCommand<ItemModel>(
                async o =>
                {
                    _isProcessing = true;
                    using (var token = new CancellationTokenSource())
                    {
                        // Unlike insert, no view slide is looked up here, because replace works on
                        // the active window's selection.
                        await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Downloading, Resources.PleaseBePatient,
                            async controller =>
                            {
                                var contentId = o.Id;
                                var file = await DownloadContent(contentId, ".svg", null, false, token.Token);
                                if (string.IsNullOrWhiteSpace(file)) return;
                                try
                                {
                                    UndoHelper.NewUndoEntry(Application);
                                    ReplaceIconFromFile(file);
                                }
                                catch (Exception)
                                {
                                    FileHelper.TryDeleteFile(file);
                                    throw;
                                }
                                // This point is reached only when the replace finished without
                                // throwing and a file was downloaded.
                                Session.ReportUsage("ICON", "REPLACED", contentId);
                            }, string.Format(Resources.Library_DownloadingP0, o.UniqueId), token);
                    }
                    _isProcessing = false;
                    ExecuteRoutine(ActiveWindow.Selection);
                },
                CanReplaceIconCommandExecute, false));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReplaceIconFromFile(string file)
        {
            var string1 = CompressorHelper.ReadCompressedStringFromFile(file);
            var shapeTypeName = ShapeXmlHelper.GetShapeTypeName(string1);
            // The routing matches InsertIconFromFile, but the target is the current selection. The
            // group replace gets an empty callback, and other shape type names change nothing.
            if (shapeTypeName == ShapeXmlHelper.AGroupShapeTypeName || shapeTypeName == ShapeXmlHelper.PGroupShapeTypeName)
            {
                ShapeXmlHelper.ReplaceGroupShape(Application.ActiveWindow.Selection, string1, gs => { });
            }
            else if (shapeTypeName == ShapeXmlHelper.AShapeTypeName || shapeTypeName == ShapeXmlHelper.PShapeTypeName)
            {
                ShapeXmlHelper.ReplaceIcon(Application.ActiveWindow.Selection, string1);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanReplaceIconCommandExecute(ItemModel o)
        {
            // Replace is enabled only when at least one shape was selected at the last check.
            return _hasSelection;
        }

        /// <summary>
        /// While open, the insert and replace commands follow the selection of the PowerPoint
        /// windows.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            Application.WindowSelectionChange += ExecuteRoutine;
        }

        public override void FinalizeViewModel()
        {
            // The handler is unhooked before the base teardown, the reverse of the order in
            // InitializeViewModel.
            Application.WindowSelectionChange -= ExecuteRoutine;
            base.FinalizeViewModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteRoutine(Selection o)
        {
            if (_isProcessing)
                return;
            // The handler's own argument is ignored, and the selection is read again from
            // ActiveWindow. A null range counts as no selection. For example, with two shapes
            // selected Count is 2, so replace is enabled and insert disabled. With nothing
            // selected, insert is enabled instead.
            var range = Helpers.SelectionHelper.ShapeRangeHelper.GetSelectedShapeRange(ActiveWindow.Selection, true);
            _hasSelection = range != null && range.Count > 0;
            _isSelectionEmpty = !_hasSelection;
            // Both commands are told to re-query their CanExecute methods, which read the flags
            // just set.
            ReplaceIconCommand.RaiseCanExecuteChanged();
            InsertIconCommand.RaiseCanExecuteChanged();
        }
    }
}
