/*
 * Runs the vector library panel, whose two commands download an item's compressed shape group and
 * either insert it at the centre of the current view slide or put it in place of the current
 * selection. PowerPoint's selection-change event decides which of the two commands is enabled and
 * records the selection that replace later uses. That event is only handled between
 * InitializeViewModel and FinalizeViewModel. Both commands open a new undo entry and raise a flag
 * so that selection events caused by their own edits are ignored, then report usage once the edit
 * succeeds.
 */
using System;
using System.Linq;
using System.Threading;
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
using garriTra.Plugins.VectorLibrary.Models;
using garriTra.Plugins.VectorLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRangeHelper = garriTra.Helpers.SelectionHelper.ShapeRangeHelper;

namespace garriTra.Plugins.VectorLibrary.ViewModels
{
    public class VectorLibraryViewModel : LibraryViewModel
    {
        #region Fields

        private readonly string _copyright;
        /// <summary>
        /// True only while an insert or replace edits the slide, so that OnSelectionChanged skips
        /// the events those edits raise.
        /// </summary>
        private bool _internalOperation;
        /// <summary>
        /// Both flags start false and change only in OnSelectionChanged, so neither command can
        /// execute until a selection change has been seen.
        /// </summary>
        private bool _canInsert;
        private bool _canReplace;
        private RelayCommand<ItemModel> _insertPictureCommand;
        private RelayCommand<ItemModel> _replacePictureCommand;
        /// <summary>
        /// Last selection seen outside an internal operation; replace works on this, not on
        /// whatever is selected when the command runs.
        /// </summary>
        private Selection _selection;

        #endregion

        #region .ctor

        public VectorLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            _copyright = $"Copyright: {garriTra.Core.ProductInfos.Website}";
            Header = Plugins.VectorLibrary.Properties.Resources.RibbonButtonVectorLibrary_Label;
            ViewType = typeof(VectorLibraryView);
            ResourceType = ContentType.Vector;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each command is created on first access and reused, so RaiseCanExecuteChanged reaches
        /// the same instance the view binds to.
        /// </summary>
        public RelayCommand<ItemModel> InsertPictureCommand => _insertPictureCommand ?? (_insertPictureCommand = new RelayCommand<ItemModel>(InsertPictureCommandOnClicked, CanInsertPictureCommand));

        public RelayCommand<ItemModel> ReplacePictureCommand => _replacePictureCommand ?? (_replacePictureCommand = new RelayCommand<ItemModel>(ReplacePictureCommandOnClicked, CanReplacePictureCommand));

        #endregion

        #region Non-Public Members

        private async void InsertPictureCommandOnClicked(ItemModel o)
        {
            using (var ctSource = new CancellationTokenSource())
            {
                var token = ctSource.Token;
                // Read before the dialog opens because the same value is also used for the
                // dialog's message text.
                var uniqueId = o.UniqueId;

                await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient, async controller =>
                {
                    var slide = Helpers.SelectionHelper.SlideHelper.GetViewSlide(ActiveWindow);
                    // A missing view slide fails before anything is downloaded.
                    if (slide == null)
                    {
                        throw new Exception(Controls.Properties.Resources.Library_ViewSlideError);
                    }

                    var viewId = o.Id;
                    var path = await DownloadContent(viewId, ".igrp", null, false, token);

                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        try
                        {
                            // Setting the flag before the undo entry and the insert means the
                            // selection made by TrySelect does not recompute the command states.
                            _internalOperation = true;
                            UndoHelper.NewUndoEntry(Application);

                            var xml = CompressorHelper.ReadCompressedStringFromFile(path);
                            var groupShape = ShapeXmlHelper.InsertGroupShapeToSlideCenter(slide, xml, _copyright, uniqueId, ShapeXmlHelper.AddCopyright);
                            ShapeRangeHelper.TrySelect(groupShape, true);
                        }
                        catch (Exception)
                        {
                            // A failed read or insert deletes the downloaded file, then rethrows
                            // the same exception.
                            FileHelper.TryDeleteFile(path);
                            throw;
                        }
                        finally
                        {
                            _internalOperation = false;
                        }

                        // Reached only when a path came back and the edit did not throw.
                        Session.ReportUsage(nameof(VectorLibrary), nameof(InsertPictureCommand), viewId);
                    }
                }, string.Format(Controls.Properties.Resources.Library_DownloadingP0, uniqueId), ctSource);
            }
        }

        private bool CanInsertPictureCommand(ItemModel o)
        {
            return _canInsert;
        }

        private async void ReplacePictureCommandOnClicked(ItemModel o)
        {
            using (var ctSource = new CancellationTokenSource())
            {
                var token = ctSource.Token;

                await
                    DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Controls.Properties.Resources.Downloading,
                        Controls.Properties.Resources.PleaseBePatient, async controller =>
                        {
                            var viewId = o.Id;
                            // Unlike insert, no view slide is checked here; the target is the
                            // stored _selection.
                            var path = await DownloadContent(viewId, ".igrp", null, false, token);

                            if (!string.IsNullOrWhiteSpace(path))
                            {
                                try
                                {
                                    _internalOperation = true;
                                    UndoHelper.NewUndoEntry(Application);

                                    var xml = CompressorHelper.ReadCompressedStringFromFile(path);
                                    // Works on the selection captured by the last handled event,
                                    // even if PowerPoint's live selection has changed since.
                                    var groupShape = ShapeXmlHelper.ReplaceGroupShape(_selection, xml, ShapeXmlHelper.AddCopyright);
                                    ShapeRangeHelper.TrySelect(groupShape, true);
                                }
                                catch (Exception)
                                {
                                    FileHelper.TryDeleteFile(path);
                                    throw;
                                }
                                finally
                                {
                                    _internalOperation = false;
                                }

                                Session.ReportUsage(nameof(VectorLibrary), nameof(ReplacePictureCommand), viewId);
                            }
                        }, string.Format(Controls.Properties.Resources.Library_DownloadingP0, o.UniqueId), ctSource);
            }
        }

        private bool CanReplacePictureCommand(ItemModel o)
        {
            return _canReplace;
        }

        /// <summary>
        /// While open, insert and replace follow the selection of the PowerPoint windows.
        /// </summary>
        public override void InitializeViewModel()
        {
            // The base class initializes first, and only then does this subscribe to selection
            // changes.
            base.InitializeViewModel();
            Application.WindowSelectionChange += OnSelectionChanged;
        }

        public override void FinalizeViewModel()
        {
            // Unsubscribing first stops the handler from running against a view model the base
            // class has already finalized.
            Application.WindowSelectionChange -= OnSelectionChanged;
            base.FinalizeViewModel();
        }

        private void OnSelectionChanged(Selection o)
        {
            if (_internalOperation)
            {
                return;
            }

            _selection = o;

            var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(o, true);
            // Replace is enabled when a shape range exists and either every shape in it is an auto
            // shape or freeform, or it holds exactly one shape. For example, two selected pictures
            // fail both tests and enable insert, while one selected picture passes the count test
            // and enables replace. A null range enables insert.
            _canReplace = shapeRange != null && (shapeRange.Cast<Shape>().All(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape || shape.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform) || shapeRange.Count == 1);
            // Insert and replace are never enabled together.
            _canInsert = !_canReplace;

            // Both commands are told to re-query, so bound buttons pick up the new flags.
            ReplacePictureCommand.RaiseCanExecuteChanged();
            InsertPictureCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
