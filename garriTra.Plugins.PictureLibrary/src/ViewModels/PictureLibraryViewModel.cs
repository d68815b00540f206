/*
 * Backs a PowerPoint picture-library dialog that downloads an item as an EMF file and either
 * inserts it on the slide in view or puts it into the selected shapes. Between InitializeViewModel
 * and FinalizeViewModel it listens to the application's window-selection event. Each event stores
 * the selection and sets two flags, so that after the first event exactly one of the insert and
 * replace commands can execute. Both commands suppress that tracking and run the download and
 * slide edit inside a cancellable progress dialog. Each opens a new undo entry first, deletes the
 * downloaded file if the edit throws, then re-evaluates the current selection.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Models.Report;
using garriTra.Plugins.PictureLibrary.Models;
using garriTra.Plugins.PictureLibrary.Properties;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Linq;
using System.Threading;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.PictureLibrary.ViewModels
{
    public class PictureLibraryViewModel : LibraryViewModel
    {
        /// <summary>
        /// Read by CanInsertPicture and CanReplacePicture; both start false, so neither command can
        /// execute until SelectionChange has run once.
        /// </summary>
        private Boolean _insertEnabled;
        private Boolean _replaceEnabled;
        /// <summary>
        /// While true, SelectionChange returns at once, leaving _lastSelection and both flags
        /// unchanged.
        /// </summary>
        private Boolean _ignoreChangeEvents;

        private RelayCommand<ItemModel> _insertPictureCommand;
        private RelayCommand<ItemModel> _replacePictureCommand;

        /// <summary>
        /// Selection from the last unsuppressed SelectionChange; ReplacePicture edits this stored
        /// object rather than reading the window's selection when the command runs.
        /// </summary>
        private PowerPoint.Selection _lastSelection;

        public PictureLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.RibbonButtonPictureLibrary_Label;

            ViewType = typeof(Views.PictureLibraryView);
            ResourceType = ContentType.Picture;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
            DefaultContentGroups = new[] { ContentGroup.Free, ContentGroup.Premium };

            // The uploader gets this view model as its owner.
            UploaderViewModel = new UploadPictureViewModel(dialogCoordinator, host, this);

            LoadSettings(Settings.Default, Const.Name);
        }

        /// <summary>
        /// 打开时跟随 PowerPoint 的选择区 (替换只在选中自选图形时可用), 关闭时停止
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            Application.WindowSelectionChange += SelectionChange;
        }

        public override void FinalizeViewModel()
        {
            // Must mirror the subscription in InitializeViewModel, otherwise SelectionChange keeps
            // running after the dialog is finalized.
            Application.WindowSelectionChange -= SelectionChange;
            base.FinalizeViewModel();
        }

        public RelayCommand<ItemModel> InsertPictureCommand
        {
            // Created once and reused, so RaiseCanExecuteChanged in SelectionChange reaches the
            // instance that controls are bound to.
            get { return _insertPictureCommand ?? (_insertPictureCommand = new RelayCommand<ItemModel>(InsertPicture, CanInsertPicture)); }
        }

        public RelayCommand<ItemModel> ReplacePictureCommand
        {
            get { return _replacePictureCommand ?? (_replacePictureCommand = new RelayCommand<ItemModel>(ReplacePicture, CanReplacePicture)); }
        }

        private async void InsertPicture(ItemModel item)
        {
            // Suppress selection tracking until the operation finishes. The flag is cleared after
            // the progress dialog, and the real selection is then re-read once.
            _ignoreChangeEvents = true;

            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                var uniqueId = item.UniqueId;
                await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient
                    , async controller =>
                    {
                        var sourceSlide = SlideHelper.GetViewSlide(ActiveWindow);
                        // No slide in the active window: throwing here stops the work before
                        // anything is downloaded.
                        if (sourceSlide == null)
                        {
                            throw new Exception(Controls.Properties.Resources.Library_ViewSlideError);
                        }

                        var itemId = item.Id;
                        // An empty or whitespace path skips the insert and the tracking event.
                        var itemContentFile = await DownloadContent(itemId, "Content_{0}.emf", null, false, token);
                        if (!String.IsNullOrWhiteSpace(itemContentFile))
                        {
                            try
                            {
                                // Opened before the edit, so the inserted picture is undone as its
                                // own step.
                                UndoHelper.NewUndoEntry(Application);
                                // Selecting the new shapes fires a selection event that is ignored
                                // while the flag is set; the re-read at the end picks this
                                // selection up.
                                Helpers.SelectionHelper.ShapeRangeHelper.TrySelect(PictureHelper.InsertPicture(sourceSlide, itemContentFile), true);
                            }
                            catch (Exception)
                            {
                                // Removes the downloaded file before rethrowing, so a failed edit
                                // leaves no file behind.
                                FileHelper.TryDeleteFile(itemContentFile);
                                throw;
                            }
                            Host.Client.Tracker.TrackEvent(EventCategory.Library, EventAction.Insert, Id, itemId);
                        }
                    }, $"UniqueId {uniqueId}", cts);
            }

            _ignoreChangeEvents = false;

            // Catches up on selection changes missed during the operation and refreshes both
            // commands.
            SelectionChange(ActiveWindow.Selection);
        }

        private Boolean CanInsertPicture(ItemModel o)
        {
            return _insertEnabled;
        }

        private async void ReplacePicture(ItemModel item)
        {
            _ignoreChangeEvents = true;

            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                var uniqueId = item.UniqueId;
                await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient
                    , async controller =>
                    {
                        var itemId = item.Id;
                        var itemContentFile = await DownloadContent(itemId, "Content_{0}.emf", null, false, token);
                        if (!String.IsNullOrWhiteSpace(itemContentFile))
                        {
                            try
                            {
                                UndoHelper.NewUndoEntry(Application);
                                // Uses the selection stored before the operation began, because
                                // SelectionChange ignored events while the dialog ran.
                                PictureHelper.ReplacePicture(_lastSelection, itemContentFile);
                            }
                            catch (Exception)
                            {
                                FileHelper.TryDeleteFile(itemContentFile);
                                throw;
                            }
                            Host.Client.Tracker.TrackEvent(EventCategory.Library, EventAction.Replace, Id, itemId);
                        }
                    }, $"UniqueId {uniqueId}", cts);
            }

            _ignoreChangeEvents = false;

            SelectionChange(ActiveWindow.Selection);
        }

        private Boolean CanReplacePicture(ItemModel o)
        {
            return _replaceEnabled;
        }

        private void SelectionChange(PowerPoint.Selection o)
        {
            if (_ignoreChangeEvents)
            {
                return;
            }

            _lastSelection = o;

            // A null result or an empty range leaves replace disabled.
            var rng = Helpers.SelectionHelper.ShapeRangeHelper.GetSelectedShapeRange(o, true);

            // Example: two rectangles selected gives replace true and insert false; a rectangle
            // plus a picture, or nothing selected, gives replace false and insert true.
            _replaceEnabled = rng != null && rng.Count > 0 && rng.Cast<PowerPoint.Shape>().All(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape || shape.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform);
            _insertEnabled = !_replaceEnabled;

            // Without these calls, bound buttons would keep their old enabled state, because the
            // Can methods only return the cached flags.
            ReplacePictureCommand.RaiseCanExecuteChanged();
            InsertPictureCommand.RaiseCanExecuteChanged();
        }
    }
}
