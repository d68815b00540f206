/*
 * Exports a shape or shape range into its own presentation file. A blank presentation resource is
 * written to the path and opened windowless in the owning application. The shapes are copied,
 * pasted onto its first slide and the file is saved. The single-shape overload then passes the
 * pasted slide and shape to an optional callback. The temporary presentation is closed in a
 * finally block even if a step throws.
 */
using garriTra.Helpers.ComHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;

namespace garriTra.Helpers.ShapesHelper;

public static class ExportHelper
{
    public static void Export(this Microsoft.Office.Interop.PowerPoint.Shape input, string filePath, Action<Microsoft.Office.Interop.PowerPoint.Slide, Microsoft.Office.Interop.PowerPoint.Shape> handle = null)
    {
        var application = (Microsoft.Office.Interop.PowerPoint.Application)input.ParentOf<Microsoft.Office.Interop.PowerPoint.Application>();

        Presentation tempPresentation = null;

        try
        {
            // Any existing file at filePath is overwritten with the blank template.
            File.WriteAllBytes(filePath, Properties.Resources.BlankPresentation);

            tempPresentation = application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

            var tempSlide = tempPresentation.Slides[1];

            // Copying goes through the clipboard, replacing its previous contents.
            input.Copy();

            // Paste returns a 1-based range, so [1] is the first pasted shape.
            var tempShape = tempSlide.Shapes.Paste()[1];

            tempPresentation.Save();

            // Saving happens before the callback runs, so this method does not save changes the
            // callback makes.
            if (handle is null)
                return;

            handle(tempSlide, tempShape);
        }
        finally
        {
            if (tempPresentation is not null)
                tempPresentation.Close();
        }
    }

    public static void Export(this Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange, string filePath)
    {
        var application = (Microsoft.Office.Interop.PowerPoint.Application)shapeRange.ParentOf<Microsoft.Office.Interop.PowerPoint.Application>();

        Microsoft.Office.Interop.PowerPoint.Presentation tempPresentation = null;

        try
        {
            File.WriteAllBytes(filePath, Properties.Resources.BlankPresentation);

            tempPresentation = application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

            var tempSlide = tempPresentation.Slides[1];

            shapeRange.Copy();

            tempSlide.Shapes.Paste();

            tempPresentation.Save();
        }
        finally
        {
            if (tempPresentation is not null)
                tempPresentation.Close();
        }
    }
}
