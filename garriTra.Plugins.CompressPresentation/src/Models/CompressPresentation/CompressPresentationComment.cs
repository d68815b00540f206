/*
 * Counts and removes the comments of a slide, deleting from the last index down so that 1-based
 * indices stay valid while the collection shrinks.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationComment : CompressPresentationBase
    {
        public override CompressPresentationPart Type { get; } = CompressPresentationPart.Comment;

        public override string CountStringFormat { get; } = Resources.CompressPresentation_CommentCount;
        public override int Count<T>(T element)
        {
            if (IsMatch(element))
            {
                // This returns the slide's comment count rather than 1, so TotalCount sums
                // comments, not slides.
                return ((Slide)(object)element).Comments.Count;
            }
            return 0;
        }

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            Comments comments = ((Slide)(object)element).Comments;
            for (int i = comments.Count; i > 0; i--)
            {
                // Delete is called directly rather than through DeleteObject, so one failing
                // comment ends the loop and the exception reaches the caller, where TryClean logs
                // it.
                comments[i].Delete();
            }
        }

        public override bool IsMatch<T>(T element)
        {
            return (object)element is Slide;
        }

        private static bool IsShapeComment(Shape shape)
        {
            return shape.Type == MsoShapeType.msoComment || shape.Type == MsoShapeType.msoInkComment;
        }
    }
}
