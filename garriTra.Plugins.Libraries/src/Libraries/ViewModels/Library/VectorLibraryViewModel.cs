/*
 * Inserts and replaces vector content in PowerPoint. A left click downloads a content file and
 * opens it as a presentation without a window. It then copies the first shape of that file's first
 * slide and pastes it onto the slide in view. A replace click pastes the same shape in place of a
 * single selected shape, giving it that shape's rectangle and z-order before deleting the
 * original. A selection-change handler, subscribed on initialize and removed on finalize, decides
 * whether replace is allowed and stores the selection that the replace command later reads. The
 * _downloading flag mutes that handler while a command runs, and each command calls it again at
 * the end.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.EventArgs;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ShapeRangeHelper = garriTra.Helpers.SelectionHelper.ShapeRangeHelper;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    public class VectorLibraryViewModel : CommonClickReplaceLibraryViewModel
    {
        /// <summary>
        /// Key of the slide tag that receives the content id after a successful insert or replace.
        /// </summary>
        private readonly string _tag;
        /// <summary>
        /// While true, OnSelectionChanged returns at once, so the paste and delete done by a
        /// command do not recompute CanReplace or overwrite _selection.
        /// </summary>
        private bool _downloading;
        /// <summary>
        /// Selection stored by the last handled change; ExecuteReplaceClickCommand resolves the
        /// shape to replace from this value.
        /// </summary>
        private Selection _selection;

        public VectorLibraryViewModel() : base(ContentKind.Vector)
        {
            _tag = "lorneRix.Vector";
        }

        public override async Task InitializeViewModel()
        {
            // Must stay paired with the unsubscribe in FinalizeViewModel, or the handler keeps
            // firing after the view model is finalized.
            PowerPointApplication.PresentationWindowSelectionChangedHandler += OnSelectionChanged;

            await base.InitializeViewModel();
        }

        public override async Task FinalizeViewModel()
        {
            PowerPointApplication.PresentationWindowSelectionChangedHandler -= OnSelectionChanged;

            await base.FinalizeViewModel();
        }

        private void OnSelectionChanged(Selection e)
        {
            if (_downloading)
            {
                return;
            }

            _selection = ActiveWindow?.Selection;

            var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(e, true);

            // Replace is enabled only for exactly one selected shape that is an autoshape,
            // freeform or group; a single picture, or two autoshapes, gives false.
            CanReplace = shapeRange != null &&
                         shapeRange.Count == 1 &&
                         shapeRange.OfType<Shape>().All(shape => shape.Type == MsoShapeType.msoAutoShape || shape.Type == MsoShapeType.msoFreeform || shape.Type == MsoShapeType.msoGroup);

            // Both commands are refreshed so bound buttons pick up the new CanReplace value.
            LeftClickCommand.RaiseCanExecuteChanged();

            ReplaceClickCommand.RaiseCanExecuteChanged();
        }

        protected override async Task ExecuteLeftClickCommand(IContent content, string fileKey)
        {
            // Set before the first await so selection events raised by the paste are ignored.
            _downloading = true;

            var id = content.Id;
            var token = CancellationTokenSource.Token;

            await this.Try(async controller =>
            {
                var slide = SlideHelper.GetViewSlide(ActiveWindow);

                if (slide == null)
                {
                    throw new Exception(Resources.Library_ViewSlideError);
                }

                var filePath = await Client.DownloadContent(content, fileKey, token);
                // An empty path means nothing was downloaded, so the command returns without
                // tagging the slide or calling TrackDownload.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return;
                }

                Presentation container = null;
                try
                {
                    UndoHelper.NewUndoEntry(Application);
                    container = Application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                    // Returns inside this try still run the finally block, so the opened container
                    // is closed, but TrackDownload is skipped.
                    if (container.Slides.Count < 1)
                    {
                        return;
                    }

                    var shapes = container.Slides[1].Shapes;
                    if (shapes.Count < 1)
                    {
                        return;
                    }

                    // The shape goes through the clipboard into the view slide's Shapes
                    // collection, which is read through a late-bound property.
                    ClipboardShapeHelper.TryCopy(shapes[1]);
                    ClipboardShapeHelper.TryPaste(slide.InvokeGetProperty<Shapes>("Shapes"));

                    slide.SetSlideTag(_tag, content.Id);
                }
                catch (Exception)
                {
                    // On any failure after download, the downloaded file is deleted and the
                    // exception is rethrown.
                    filePath.DeleteFile();
                    throw;
                }
                finally
                {
                    if (container != null)
                    {
                        container.TryClose();
                    }
                }

                TrackDownload(id);
            }, $"fail to insert vector with id: {id}");

            _downloading = false;

            // Recomputes CanReplace and _selection from the selection that exists after the paste.
            OnSelectionChanged(ActiveWindow?.Selection);
        }

        protected override async Task ExecuteReplaceClickCommand(IContent content, string fileKey)
        {
            _downloading = true;
            var id = content.Id;
            var token = CancellationTokenSource.Token;
            await this.Try(async controller =>
            {
                var filePath = await Client.DownloadContent(content, fileKey, token);
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return;
                }

                Presentation container = null;
                try
                {
                    UndoHelper.NewUndoEntry(Application);
                    // The false flag differs from the true used in OnSelectionChanged; the same
                    // single-shape check is repeated here before anything is pasted.
                    var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(_selection, false);
                    if (shapeRange == null || shapeRange.Count != 1)
                    {
                        return;
                    }

                    var parent = shapeRange.Parent;
                    var oldShape = shapeRange[1];
                    // Rectangle and z-order are read before the old shape is deleted, since they
                    // are applied to the new shape.
                    var originalRect = oldShape.GetRect();
                    var zOrderPosition = oldShape.ZOrderPosition;

                    container = Application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                    if (container.Slides.Count < 1)
                    {
                        return;
                    }

                    var shapes = container.Slides[1].Shapes;
                    if (shapes.Count < 1)
                    {
                        return;
                    }

                    ClipboardShapeHelper.TryCopy(shapes[1]);
                    var newShape = ClipboardShapeHelper.TryPaste(parent.InvokeGetProperty<Shapes>("Shapes"))[1];

                    var newRect = newShape.GetRect();

                    // The pasted shape's own size is placed into the old shape's rectangle using
                    // Fit mode, then applied to the new shape.
                    var stretchRect = StretchHelper.GetStretchRect(newRect.Size, originalRect, Stretch.Fit);
                    newShape.RestoreRect(stretchRect);

                    newShape.RestoreZOrderPosition(zOrderPosition);

                    // Deleting last lets the new shape take the old shape's z-order position while
                    // the old one still holds the slot.
                    shapeRange.Delete();
                    parent.SetSlideTag(_tag, id);
                }
                catch (Exception)
                {
                    filePath.DeleteFile();
                    throw;
                }
                finally
                {
                    if (container != null)
                    {
                        container.TryClose();
                    }
                }

                TrackDownload(id);
            }, $"fail to replace vector with id: {id}");

            _downloading = false;

            // Refreshes the replace state, because the selected shape was just deleted.
            OnSelectionChanged(ActiveWindow?.Selection);
        }
    }
}
