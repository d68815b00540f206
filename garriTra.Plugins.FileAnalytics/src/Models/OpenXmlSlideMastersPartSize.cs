/*
 * Lists the presentation's slide masters as child nodes, in the order of SlideMasterIdList. Each
 * master's node names itself after the master's theme. GoToPosition does nothing for this grouping
 * node.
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
    public sealed class OpenXmlSlideMastersPartSize : OpenXmlPartSize<PresentationPart>
    {
        public override void GoToPosition( DocumentWindow window )
        {
        }

        protected override IEnumerable<IOpenXmlPartSize> GetChildren( PresentationPart part )
        {
            List<SlideMasterId> slideMasterIds = part.Presentation.SlideMasterIdList.Elements<SlideMasterId>().ToList();
            int count = slideMasterIds.Count;
            for ( int i = 0; i < count; i++ )
            {
                SlideMasterId slideMasterId = slideMasterIds[ i ];
                var slideMasterPart = part.GetPartById( slideMasterId.RelationshipId ) as SlideMasterPart;
                // A relationship target that is not a SlideMasterPart is skipped. The index i
                // still advances, so ids can have gaps: ids 0 and 2 if the second entry is
                // skipped.
                if ( slideMasterPart == null ) continue;

                // The theme name becomes the node name that
                // OpenXmlSlideMasterPartSize.GoToPosition compares with Design.Name.
                yield return new OpenXmlSlideMasterPartSize( slideMasterPart, i, (string)slideMasterPart.ThemePart.Theme.Name );
            }
        }
    }
}
