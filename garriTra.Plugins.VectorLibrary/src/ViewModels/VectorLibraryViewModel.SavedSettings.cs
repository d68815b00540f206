/*
 * Backs a vector content library for PowerPoint: it downloads a chosen item, reads compressed
 * shape XML from the file and either inserts it as a group at the centre of the shown slide or
 * replaces the selected shape with it. Whether each command is enabled follows the current
 * PowerPoint selection, as evaluated in SelectionChange. During an insert or replace,
 * _isInternalOperation makes SelectionChange return early, and the selection is re-evaluated once
 * the progress dialog finishes. Both commands open an undo entry before changing the slide and
 * delete the downloaded file if applying it throws.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Models.Report;
using garriTra.Plugins.VectorLibrary.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.VectorLibrary.ViewModels
{
    public class VectorLibraryViewModel : LibraryViewModel
    {
        #region Private

        /// <summary>
        /// Set once in the constructor and handed to ShapeXmlHelper.InsertGroupShapeToSlideCenter
        /// with AddCopyright on every insert.
        /// </summary>
        private readonly string _copyright;

        private RelayCommand<ItemModel> _insertPictureCommand;
        private RelayCommand<ItemModel> _replacePictureCommand;
        /// <summary>
        /// Selection captured by the last SelectionChange that ran outside an operation;
        /// ReplacePicture works on this snapshot rather than reading the live selection.
        /// </summary>
        private Selection _selection;
        /// <summary>
        /// True while a command runs, so the command keeps the _selection and enable flags it
        /// started with.
        /// </summary>
        private bool _isInternalOperation;
        /// <summary>
        /// Always the inverse of _isReplaceEnabled after SelectionChange, so exactly one of the two
        /// commands can execute.
        /// </summary>
        private bool _isInsertEnabled;
        private bool _isReplaceEnabled;

        #endregion

        #region Constuctor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VectorLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            _copyright = "Mary Jo Fresley";

            Header = Properties.Resources.RibbonButtonVectorLibrary_Label;
            ViewType = typeof(VectorLibraryViewModel);
            ResourceType = ContentType.Vector;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
            
            // Runs after the header, view type, resource type and layouts have been set.
            LoadSettings(Properties.Settings.Default, "SETTINGS_KEY");
        }

        #endregion

        #region ICommand

        #region InsertPictureCommand

        /// <summary>
        /// Created lazily and then reused, so RaiseCanExecuteChanged in SelectionChange reaches the
        /// same instance the view is bound to.
        /// </summary>
        public RelayCommand<ItemModel> InsertPictureCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _insertPictureCommand ?? (_insertPictureCommand = new RelayCommand<ItemModel>(InsertPicture, CanInsertPicture, false)); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void InsertPicture(ItemModel o)
        {
            // Set before any await, so selection changes caused by this command do not touch
            // _selection or the enable flags.
            _isInternalOperation = true;
            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                // Read up front to build the progress message key and to tag the inserted group.
                var uniqueId = o.UniqueId;
                await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator,
                    ThisViewModel,
                    Resources.Downloading, Resources.PleaseBePatient, async (controller) =>
                    {
                        var slide = SlideHelper.GetViewSlide(ActiveWindow);
                        // Throws before anything is downloaded if no slide is shown in the active
                        // window.
                        if (slide == null)
                        {
                            throw new Exception(Resources.Library_ViewSlideError);
                        }

                        var id = o.Id;
                        var zipPath = await DownloadContent(id, "DOWNLOAD_KEY", null, false, token);
                        // An empty or whitespace path means nothing was downloaded, so the slide
                        // stays unchanged and no event is tracked.
                        if (!string.IsNullOrWhiteSpace(zipPath))
                        {
                            try
                            {
                                // Opened before the slide is changed, so the insertion can be
                                // undone as its own step.
                                UndoHelper.NewUndoEntry(Application);
                                var xml = CompressorHelper.ReadCompressedStringFromFile(zipPath);
                                ShapeRangeHelper.TrySelect(ShapeXmlHelper.InsertGroupShapeToSlideCenter(slide, xml, _copyright, uniqueId, ShapeXmlHelper.AddCopyright), true);
                            }
                            catch (Exception)
                            {
                                // The downloaded file is deleted only on failure, and the
                                // exception is rethrown to the progress helper; on success the
                                // file is kept.
                                FileHelper.DeleteFile(zipPath);
                                throw;
                            }
                            // Reached only after a successful insert, so failed attempts are never
                            // tracked.
                            Client.Tracker.TrackEvent(EventCategory.Resource, EventAction.Insert, Id, id);
                        }
                    }, "INSERT_MESSAGE_PREFIX" + uniqueId, cts, null);
            }
            _isInternalOperation = false;
            // Re-evaluates the enable flags against the selection left by the insert, which was
            // ignored while the flag was set.
            SelectionChange(ActiveWindow.Selection);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanInsertPicture(ItemModel o)
        {
            return _isInsertEnabled;
        }

        #endregion

        #region ReplacePictureCommand

        public RelayCommand<ItemModel> ReplacePictureCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _replacePictureCommand ?? (_replacePictureCommand = new RelayCommand<ItemModel>(ReplacePicture, CanReplacePicture, false)); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void ReplacePicture(ItemModel o)
        {
            _isInternalOperation = true;
            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator,
                    ThisViewModel,
                    Resources.Downloading, Resources.PleaseBePatient, async (controller) =>
                    {
                        var id = o.Id;
                        var zipPath = await DownloadContent(id, "DOWNLOAD_KEY", null, false, token);
                        if (!string.IsNullOrWhiteSpace(zipPath))
                        {
                            try
                            {
                                UndoHelper.NewUndoEntry(Application);
                                var xml = CompressorHelper.ReadCompressedStringFromFile(zipPath);
                                // Unlike insert, there is no slide check here; the target comes
                                // entirely from the stored _selection.
                                ShapeRangeHelper.TrySelect(ShapeXmlHelper.ReplaceGroupShape(_selection, xml, ShapeXmlHelper.AddCopyright), true);
                            }
                            catch (Exception)
                            {
                                FileHelper.DeleteFile(zipPath);
                                throw;
                            }
                            Client.Tracker.TrackEvent(EventCategory.Resource, EventAction.Replace, Id, id);
                        }
                    }, "REPLACE_MESSAGE_PREFIX" + o.UniqueId, cts, null);
            }
            _isInternalOperation = false;
            SelectionChange(ActiveWindow.Selection);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanReplacePicture(ItemModel o)
        {
            return _isReplaceEnabled;
        }

        #endregion

        #endregion
        #region Helper

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionChange(Selection o)
        {
            // Skipped during a command, so the command's own shape selection cannot change which
            // command is enabled mid-operation.
            if (_isInternalOperation) return;

            _selection = ActiveWindow.Selection;
            var shapeRange = o.GetSelectedShapeRange(true);

            // Example: one selected group gives Count 1 and msoGroup, so replace is enabled and
            // insert is disabled; two shapes, a single picture or no shape range all enable insert
            // instead.
            _isReplaceEnabled = (shapeRange != null
                             && shapeRange.Count == 1
                             && shapeRange.Cast<Shape>().All(shape => shape.Type == MsoShapeType.msoAutoShape || shape.Type == MsoShapeType.msoGroup || shape.Type == MsoShapeType.msoFreeform));
            _isInsertEnabled = !_isReplaceEnabled;

            // Both notifications are needed because the two flags always change together.
            ReplacePictureCommand.RaiseCanExecuteChanged();
            InsertPictureCommand.RaiseCanExecuteChanged();
        }

        #endregion
    }
}
