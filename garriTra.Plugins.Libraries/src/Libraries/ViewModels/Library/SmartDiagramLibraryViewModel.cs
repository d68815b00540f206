/*
 * Inserts downloaded smart diagrams into the active PowerPoint presentation, and opens a diagram
 * editor resolved from the IoC container. Left and right clicks share one insertion routine that
 * differs only in whether the diagram lands on a new slide after the current one. The routine
 * downloads the content to a file, opens that file as a windowless presentation, and copies either
 * its whole first slide or its shapes into the target. It then tags the resulting slide with the
 * content id. All of this runs inside the base class's Try wrapper, using a token from the shared
 * cancellation source.
 */
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Plugins.Libraries.ViewModels.Editor;
using garriTra.Plugins.Managers;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    /// <summary>
    /// 智能图表库视图模型
    /// </summary>
    public class SmartDiagramLibraryViewModel : CommonClickAlternativeLibraryViewModel
    {
        /// <summary>
        /// 智能图表标签名
        /// </summary>
        private readonly string smartDiagramTagName;
        /// <summary>
        /// 智能图表库视图模型构造函数
        /// </summary>
        public SmartDiagramLibraryViewModel() : base(ContentKind.SmartDiagram, garriTra.Helpers.ApplicationHelper.Version.Ppt2010_Later)
        {
            // Tag key under which InsertSmartDiagram stores the content id on the slide it fills.
            smartDiagramTagName = "lorneRix.SmartDiagram";
            IsEditable = true;
        }

        /// <summary>
        /// 执行单击命令
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="fileKey">文件key</param>
        /// <returns></returns>
        protected override Task ExecuteLeftClickCommand(IContent content, string fileKey)
        {
            // Passing true puts the diagram on a new slide after the one in view.
            return InsertSmartDiagram(content, fileKey, true);
        }

        /// <summary>
        /// 执行右击命令
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="fileKey">文件key</param>
        /// <returns></returns>
        protected override Task ExecuteRightClickCommand(IContent content, string fileKey)
        {
            // Passing false pastes into the slide currently in view unless the source slide is
            // copied whole.
            return InsertSmartDiagram(content, fileKey, false);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <returns></returns>
        protected override async Task Edit()
        {
            await Mvx.IoCProvider.Resolve<SmartDiagramEditorManager>().ShowEditorWindow();
        }

        /// <summary>
        /// 置入智能图形
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fileKey"></param>
        /// <param name="autoNewSlide"></param>
        /// <returns></returns>
        private async Task InsertSmartDiagram(IContent content, string fileKey, bool autoNewSlide)
        {
            string id = content.Id;
            // The token is read once here, so the download uses the source's token from the moment
            // of the call.
            CancellationToken token = CancellationTokenSource.Token;
            await this.Try(async delegate (BusyIndicatorDialogController controller)
            {
                object viewSlide = SlideHelper.GetViewSlide(ActiveWindow);
                Slide slide;
                // Only a view showing a Slide proceeds; any other view reaches the error in the
                // else branch.
                if (!((slide = viewSlide as Slide) == null))
                {
                    var UniqueId = content.UniqueId;
                    // The result is used as a file path; an empty or whitespace result ends the
                    // routine without inserting or tracking.
                    string text = await Client.DownloadContent(content, fileKey, token);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        Presentation presentation = null;
                        try
                        {
                            // Opens an undo boundary before any change to the presentation.
                            UndoHelper.NewUndoEntry(Application);
                            Presentation presentation2 = InvokeHelper.ParentOf<Presentation>(slide);
                            // Captured before any paste, because new slides are placed at
                            // slideIndex + 1. For example, while viewing slide 3, the diagram goes
                            // to slide 4.
                            int slideIndex = slide.SlideIndex;
                            // The file opens read-write, not untitled, and without a window, and
                            // is closed in the finally block.
                            presentation = Application.Presentations.Open(text, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                            // A source with no slides returns early: finally still closes it, and
                            // TrackDownload is skipped.
                            if (presentation.Slides.Count >= 1)
                            {
                                Slide slide2 = presentation.Slides.OfType<Slide>().First();
                                ShapeRange shapeRange = slide2.Shapes.Range(Type.Missing);
                                // Several shapes are grouped so they paste as one shape. If
                                // grouping fails, the error is ignored and the range stays
                                // ungrouped, so the single-shape branch below will not run.
                                if (shapeRange.Count > 1)
                                {
                                    try
                                    {
                                        Shape shape = shapeRange.Group();
                                        // Re-selects the range so it holds only the new group.
                                        shapeRange = slide2.Shapes.Range(shape.Id);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                // A non-blank source slide is copied whole, keeping its layout,
                                // when a new slide is wanted; otherwise only its shapes are
                                // copied.
                                if (slide2.Layout != PpSlideLayout.ppLayoutBlank && autoNewSlide)
                                {
                                    try
                                    {
                                        ClipboardSlideHelper.TryCopy(slide2);
                                        // Paste(-1) appends at the end, so MoveTo then brings the
                                        // slide to just after the current one.
                                        slide = presentation2.Slides.Paste(-1).OfType<Slide>().First();
                                        slide.MoveTo(slideIndex + 1);
                                    }
                                    catch (Exception ex)
                                    {
                                        Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to insert presentation");
                                        // Fallback: inserts the file's first slide after
                                        // slideIndex, so it is read back at slideIndex + 1.
                                        presentation2.Slides.InsertFromFile(text, slideIndex, 1, 1);
                                        slide = presentation2.Slides[slideIndex + 1];
                                        slide.TrySelect();
                                    }
                                }
                                else
                                {
                                    ClipboardShapeHelper.TryCopy(shapeRange);
                                    if (autoNewSlide)
                                    {
                                        slide = presentation2.Slides.Add(slideIndex + 1, PpSlideLayout.ppLayoutTitleOnly);
                                    }
                                    Shapes shapes = slide.InvokeGetProperty<Shapes>("Shapes");
                                    // Looked up before pasting, so it finds the last earlier shape
                                    // carrying this UniqueId, or null.
                                    Shape shape2 = shapes.OfType<Shape>().LastOrDefault((Shape shape) => shape.Name == UniqueId);
                                    ShapeRange shapeRange2 = shapes.TryPaste();
                                    // Renaming, aspect locking and positioning happen only when
                                    // exactly one shape was pasted.
                                    if (shapeRange2.Count == 1)
                                    {
                                        Shape shape3 = shapeRange2[1];
                                        shape3.Name = UniqueId;
                                        shape3.LockAspectRatio = MsoTriState.msoTrue;
                                        // Positions the new shape relative to the earlier
                                        // same-named shape found above.
                                        shapeRange2.ApplyPosition(shape2);
                                    }
                                }
                                slide.SetSlideTag(smartDiagramTagName, id);
                            }
                            else
                            {
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            // Removes the downloaded file on failure and rethrows, so the Try
                            // wrapper receives the error with the message that includes the id.
                            text.DeleteFile();
                            throw;
                        }
                        finally
                        {
                            // Runs on success, on the early return and on failure.
                            presentation?.TryClose();
                        }
                        // Reached only after a successful insertion.
                        TrackDownload(id);
                    }
                }
                else
                {
                    // Raised when the active view does not show a slide.
                    throw new Exception(Resources.Library_ViewSlideError);
                }
            }, "fail to insert smart diagram to slide with id: " + id);
        }
    }
}
