/*
 * Reads and writes a slide's speaker-notes text by finding a shape with a text frame on the
 * slide's notes page. Both public methods use GetNotesShape. When it finds nothing, the getter
 * returns an empty string and the setter does nothing.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.SlideHelper
{
    public static class NotesPageHelper
    {
        public static string GetNote(this Slide slide)
        {
            Shape notesShape = GetNotesShape(slide);

            if (notesShape == null)
            {
                return string.Empty;
            }

            return notesShape.TextFrame.TextRange.Text;
        }

        public static void SetNote(this Slide slide, string notes)
        {
            Shape notesShape = GetNotesShape(slide);

            if (notesShape == null)
            {
                return;
            }

            notesShape.TextFrame.TextRange.Text = notes;
        }

        /// <summary>
        /// Tries the second placeholder first, then the second shape of any kind, since both are
        /// 1-based COM collections. A candidate counts only if it has a text frame; otherwise null
        /// is returned.
        /// </summary>
        private static Shape GetNotesShape(Slide slide)
        {
            if (slide.NotesPage.Shapes.Placeholders.Count >= 2)
            {
                Shape placeholder = slide.NotesPage.Shapes.Placeholders[2];

                if (placeholder.HasTextFrame == MsoTriState.msoTrue)
                {
                    return placeholder;
                }
            }

            if (slide.NotesPage.Shapes.Count >= 2)
            {
                Shape shape = slide.NotesPage.Shapes[2];

                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    return shape;
                }
            }

            return null;
        }
    }
}
