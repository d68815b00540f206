/*
 * Lists the presentation's slides as child nodes, in the order of SlideIdList. Each slide's
 * persistent id and list position are passed to OpenXmlSlidePartSize. GoToPosition does nothing
 * for this grouping node.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ApplicationHelper;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlidesPartSize : OpenXmlPartSize<PresentationPart>
    {
        protected override IEnumerable<IOpenXmlPartSize> GetChildren( PresentationPart presentationPart )
        {
            // A presentation without a SlideIdList yields no children instead of failing.
            List<SlideId> slideIds = presentationPart.Presentation.SlideIdList?.Elements<SlideId>().ToList() ?? new List<SlideId>();
            for ( int i = 0; i < slideIds.Count; i++ )
            {
                SlideId slideId = slideIds[ i ];
                var slidePart = presentationPart.GetPartById( slideId.RelationshipId.Value ) as SlidePart;
                if ( slidePart == null ) continue;

                // The stored slide id, cast to int, is passed together with the list index i. The
                // index i still counts entries skipped above.
                var id = (int)slideId.Id.Value;
                yield return new OpenXmlSlidePartSize( this, slidePart, id, i );
            }
        }

        public override void GoToPosition( DocumentWindow window )
        {
        }
    }
}
