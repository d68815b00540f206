/*
 * Inserts or replaces PowerPoint icons from downloaded library content. Each command downloads the
 * content to a file, opens it without a window and takes the first shape of its first slide. The
 * left click copies that shape to the clipboard, pastes it onto the slide in view and tags that
 * slide with the content id. The replace command reads the shape's drawing XML, clears its shape
 * locks, swaps it into the current selection, selects the result and tags the selected slides.
 * Both commands block selection-change handling while they run, then recompute CanReplace once
 * from the final selection.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Properties;
using DrawingShape = DocumentFormat.OpenXml.Drawing.Shape;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    public class IconLibraryViewModel : CommonClickReplaceLibraryViewModel
    {
        #region Xml Constants

        /// <summary>
        /// Used as the tag name when a slide is tagged with the id of the icon placed on it.
        /// </summary>
        private readonly string extensionPropertyNameSpace = "lorneRix.Icon";

        #endregion

        #region Variables

        /// <summary>
        /// Set to true for the length of a command, so selection changes caused by pasting or
        /// replacing do not toggle the command states partway through.
        /// </summary>
        private bool lockSelectionChangedTrigger=false;
        
        #endregion
        
        #region Constructors

        /// <summary>
        /// Passes ContentKind.Icon to the base class, so this library lists icon content.
        /// </summary>
        public IconLibraryViewModel() : base(ContentKind.Icon)
        {
        }

        #endregion

        #region Overrides

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        #endregion
        
        #region Events

        /// <summary>
        /// CanReplace is true only when the selection has at least one shape and the range is not a
        /// picture. A null selection or an empty range gives false. Both commands are then told to
        /// re-query CanExecute so the UI picks up the new state.
        /// </summary>
        private void OnCurrentSelectionChanged(Selection sel)
        {
            if (this.lockSelectionChangedTrigger)
            {
                return;
            }
            //
            var shapeRange = sel == null ? null : ShapeRangeHelper.GetSelectedShapeRange(sel, true);
            //
            this.CanReplace = shapeRange != null && shapeRange.Count > 0 && shapeRange.Type != MsoShapeType.msoPicture;
            //
            LeftClickCommand.RaiseCanExecuteChanged();
            ReplaceClickCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Commands

        protected override async Task ExecuteLeftClickCommand(IContent content, string fileKey)
        {
            // The lock is set before the work starts and is cleared only after Try returns.
            this.lockSelectionChangedTrigger = true;
            //
            var id = content.Id;
            //
            var cancellationToken = this.CancellationTokenSource.Token;
            //
            await this.Try(async (controller) =>
            {
                // The slide in view is the paste target; without one, the thrown resource message
                // reaches Try, which is given its own failure text.
                var viewSlide = SlideHelper.GetViewSlide(this.ActiveWindow);
                //
                if (viewSlide == null)
                {
                    throw new Exception(Resources.Library_ViewSlideError);
                }
                //
                var documentPath = await this.Client.DownloadContent(
                    content,
                    null,
                    cancellationToken);
                //
                if (string.IsNullOrWhiteSpace(documentPath))
                {
                    // A blank path means nothing was downloaded, so the method returns without
                    // opening a file or recording a download.
                    return;
                }
                //
                Presentation p = null;
                //
                try
                {
                    // The undo entry is started before the source deck is opened and anything is
                    // pasted.
                    UndoHelper.NewUndoEntry(this.Application);
                    //
                    p = this.Application.Presentations.Open(
                        documentPath,
                        MsoTriState.msoFalse,
                        MsoTriState.msoFalse,
                        MsoTriState.msoFalse);
                    //
                    if (p.Slides.Count < 1)
                    {
                        // An empty deck or slide ends the work quietly. The finally block still
                        // closes the deck, but TrackDownload is skipped.
                        return;
                    }
                    //
                    var shapes = p.Slides[1].Shapes;
                    //
                    if (shapes.Count < 1)
                    {
                        return;
                    }
                    //
                    ClipboardShapeHelper.TryCopy(shapes[1]);
                    //
                    ClipboardShapeHelper.TryPaste(slideShapes: InvokeHelper.InvokeGetProperty<Shapes>(viewSlide, "Shapes", true));
                    //
                    TagHelper.SetSlideTag(
                        viewSlide,
                        this.extensionPropertyNameSpace, 
                        id);
                }
                catch (Exception)
                {
                    // On any failure the downloaded file is deleted, and the exception is rethrown
                    // so Try handles it with the message passed to it.
                    FileHelper.DeleteFile(documentPath);
                    //
                    throw;
                }
                finally
                {
                    // Runs on early returns and failures alike; p is still null if Open threw.
                    PresentationHelper.TryClose(p);
                }
                //
                this.TrackDownload(id);
            }, $"fail to insert icon with id: {content.Id}");
            //
            this.lockSelectionChangedTrigger = false;
            // Unlocks and then evaluates the selection once, because pasting has changed it.
            this.OnCurrentSelectionChanged(ActiveWindow?.Selection);
        }

        /// <summary>
        /// Follows the left click flow, but rewrites the selected shapes instead of pasting. The
        /// slide tag goes on the selected slides, and the deck is closed inline rather than through
        /// PresentationHelper.
        /// </summary>
        protected override async Task ExecuteReplaceClickCommand(IContent content, string fileKey)
        {
            this.lockSelectionChangedTrigger = true;
            //
            var id = content.Id;
            //
            var cancellationToken = this.CancellationTokenSource.Token;
            //
            await this.Try(async (controller) =>
            {
                var documentPath = await this.Client.DownloadContent(
                    content,
                    null,
                    cancellationToken);
                //
                if (string.IsNullOrWhiteSpace(documentPath))
                {
                    return;
                }
                //
                Presentation p = null;
                //
                try
                {
                    // The inner try deletes the file only on failure. The outer finally closes the
                    // deck in every case.
                    try
                    {
                        UndoHelper.NewUndoEntry(this.Application);
                        //
                        p = this.Application.Presentations.Open(
                            documentPath,
                            MsoTriState.msoFalse,
                            MsoTriState.msoFalse,
                            MsoTriState.msoFalse);
                        //
                        if (p.Slides.Count < 1)
                        {
                            return;
                        }
                        //
                        var shapes = p.Slides[1].Shapes;
                        //
                        if (shapes.Count < 1)
                        {
                            return;
                        }
                        //
                        var iconShape = shapes[1];
                        //
                        ShapeXmlHelper.EditDrawingStream(ClipboardShapeHelper.GetShapeData(
                            ClipboardShapeHelper.GetClipboardDataObject(iconShape)), (canvas) =>
                        {
                            // The canvas's last child is taken as the icon. If it is not a
                            // DrawingShape, nothing is replaced and no selection is made.
                            var spShape = canvas.LastChild as DrawingShape;
                            //
                            if (spShape == null) return;
                            //
                            spShape.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = null;
                            //
                            var selection = this.Application.ActiveWindow?.Selection;
                            //
                            var result = selection == null ? null : ShapeXmlHelper.ReplaceIcon(selection, spShape.OuterXml);
                            //
                            if (result == null) return;
                            //
                            ShapeRangeHelper.TrySelect(result, true);
                        });
                        //
                        var activeWindow = this.ActiveWindow;
                        //
                        if (activeWindow != null)
                        {
                            // The tag goes on the slides in the current selection rather than a
                            // single view slide. If there is no window or slide range, no tag is
                            // written.
                            var currentSlides = SlideHelper.GetSelectedSlideRange(activeWindow.Selection);
                            //
                            if (currentSlides != null)
                            {
                                TagHelper.SetSlideTag(
                                    currentSlides,
                                    this.extensionPropertyNameSpace, 
                                    id);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        FileHelper.DeleteFile(documentPath);
                        //
                        throw;
                    }
                }
                finally
                {
                    try
                    {
                        if (p != null)
                        {
                            // Marking the deck as saved first lets Close discard it without a save
                            // prompt.
                            p.Saved = MsoTriState.msoTrue;
                            p.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure to close is only logged, so it neither replaces an exception
                        // already thrown nor stops TrackDownload after a successful replace.
                        Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to close presentation");
                    }
                }
                //
                this.TrackDownload(id);
            }, $"fail to replace icon with id: {content.UniqueId}");
            //
            this.lockSelectionChangedTrigger = false;
            // Clears the lock and refreshes CanReplace from the selection that ReplaceIcon left in
            // place.
            this.OnCurrentSelectionChanged(ActiveWindow?.Selection);
        }

        #endregion
    }
}
