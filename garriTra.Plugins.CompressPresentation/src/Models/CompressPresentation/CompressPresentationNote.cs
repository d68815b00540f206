/*
 * Clears speaker notes. A slide matches only when NotesPageHelper returns non-empty note text, and
 * cleaning sets that text to an empty string.
 */
using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationNote : CompressPresentationBase
    {
        public override CompressPresentationPart Type { get; } = CompressPresentationPart.Note;

        public override string CountStringFormat { get; } = Resources.CompressPresentation_NotesCount;

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            NotesPageHelper.SetNote((Slide)(object)element, string.Empty);
        }

        public override bool IsMatch<T>(T element)
        {
            Slide slide = element as Slide;
            // A non-slide passes null, which counts as empty. The inherited Count therefore gives
            // 1 per slide that has notes.
            return !string.IsNullOrEmpty(slide == null ? null : NotesPageHelper.GetNote(slide));
        }
    }
}
