/*
 * Copies a shape, a shape range or a whole slide into a new windowless presentation sized like the
 * source slide's presentation, lets the caller adjust the copy, then saves it at the given path.
 * Each public extension passes Export a callback that copies the source to the clipboard and
 * pastes it into the blank slide Export creates. The presentation is closed in the finally block,
 * even when the callback or the save throws.
 */
using System;
using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Helpers;

/// <summary>
/// 上传用: 形状或幻灯片复制到一个新的(无窗口)演示文稿, 处理后保存
/// </summary>
public static class ExportHelper
{
    public static void ExportToPresentation(this Shape shape, string path, Action<Slide, Shape> handle) =>
        Export((Slide)shape.Parent, path, slide =>
        {
            shape.Copy();
            handle(slide, slide.Shapes.Paste()[1]);
        });

    public static void ExportToPresentation(this ShapeRange range, string path, Action<Slide, ShapeRange> handle) =>
        Export((Slide)range.Parent, path, slide =>
        {
            range.Copy();
            handle(slide, slide.Shapes.Paste());
        });

    public static void ExportToPresentation(this Slide source, string path, Action<Slide> handle) =>
        Export(source, path, slide =>
        {
            source.Copy();
            // The copied slide is pasted at index 1, which pushes the blank slide to index 2;
            // deleting the blank slide leaves only the copy. When the parent is not a
            // Presentation, the handler receives null.
            var pasted = slide.Parent is Presentation presentation ? presentation.Slides.Paste(1)[1] : null;
            slide.Delete();
            handle(pasted);
        });

    /// <summary>
    /// A new presentation the size of the source slide's, with one blank slide; saved at path and
    /// closed whatever the handler does.
    /// </summary>
    private static void Export(Slide source, string path, Action<Slide> handle)
    {
        var sourcePresentation = (Presentation)source.Parent;
        var size = sourcePresentation.GetSlideSize();
        var presentation = source.Application.Presentations.Add(MsoTriState.msoFalse);
        try
        {
            // The size is set before the callback pastes, so the copy lands on a page with the
            // source's dimensions.
            presentation.PageSetup.SlideWidth = (float)size.Width;
            presentation.PageSetup.SlideHeight = (float)size.Height;
            handle(presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank));
            presentation.SaveAs(path);
        }
        finally
        {
            presentation.Close();
        }
    }
}
