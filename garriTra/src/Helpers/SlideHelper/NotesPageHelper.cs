/*
 * Reads and writes a slide's speaker notes through its notes page. Both methods rely on
 * GetNotesPlaceholder, which tries the second placeholder, then the second shape, and accepts
 * either only if it has a text frame. If neither qualifies, reading returns an empty string and
 * writing does nothing.
 */
namespace garriTra.Helpers.SlideHelper;

public static class NotesPageHelper
{
    public static string GetNotes(this Microsoft.Office.Interop.PowerPoint.Slide slide)
    {
        var shape = GetNotesPlaceholder(slide);

        return shape?.TextFrame2.TextRange.Text ?? string.Empty;
    }

    public static void SetNotes(this Microsoft.Office.Interop.PowerPoint.Slide slide, string notes)
    {
        var shape = GetNotesPlaceholder(slide);

        if (shape is null)
            return;

        shape.TextFrame2.TextRange.Text = notes;
    }

    private static Microsoft.Office.Interop.PowerPoint.Shape GetNotesPlaceholder(Microsoft.Office.Interop.PowerPoint.Slide slide)
    {
        // Collections are 1-based, so index 2 means the second placeholder.
        if (slide.NotesPage.Shapes.Placeholders.Count >= 2)
        {
            var shape = slide.NotesPage.Shapes.Placeholders[2];

            if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                return shape;
        }

        // This fallback is used when placeholders are missing or lack a text frame.
        if (slide.NotesPage.Shapes.Count >= 2)
        {
            var shape = slide.NotesPage.Shapes[2];

            if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                return shape;
        }

        return null;
    }
}
