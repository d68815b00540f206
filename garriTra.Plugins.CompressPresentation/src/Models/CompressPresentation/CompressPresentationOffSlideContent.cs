/*
 * Removes shapes that lie wholly outside the slide. The slide size from the constructor becomes a
 * rectangle at the origin, and a shape matches when its Left, Top, Width and Height bounds do not
 * intersect it.
 */
using System.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationOffSlideContent : CompressPresentationBase
    {
        public override CompressPresentationPart Type { get; } = CompressPresentationPart.OffSlideContent;

        public override string CountStringFormat { get; } = Resources.CompressPresentation_OffSlideContentCount;

        public CompressPresentationOffSlideContent(Size slideSize)
        {
            _slideRect = new Rect(slideSize);
        }

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            DeleteObject((Shape)(object)element);
        }

        private Rect _slideRect;

        private bool IsShapeOffsetSlide(Shape slideShape)
        {
            Rect srcDestRect = new Rect(slideShape.Left, slideShape.Top, slideShape.Width, slideShape.Height);
            // Example: on a 960 by 540 slide, a shape at Left 1000 with Width 100 spans 1000 to
            // 1100, so it matches. A shape at Left -50 with Width 100 overlaps the slide and
            // stays.
            return !_slideRect.IntersectsWith(srcDestRect);
        }

        public override bool IsMatch<T>(T element)
        {
            return (object)element is Shape shape && IsShapeOffsetSlide(shape);
        }
    }
}
