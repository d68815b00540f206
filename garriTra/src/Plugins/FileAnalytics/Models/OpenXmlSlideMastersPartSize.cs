/*
 * Builds the root node that groups every slide master of a presentation part, with children
 * created in SlideMasterIdList order. The root has no parent, id 0 and an empty name, and its
 * GoToPosition does nothing, so choosing the root moves nothing in the window.
 */
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlideMastersPartSize : OpenXmlPartSize<PresentationPart>
    {
        public OpenXmlSlideMastersPartSize(PresentationPart part)
            : base(null, OpenXmlPartKind.SlideMaster, 0, "")
        {
            Children = new ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
        }

        public override void GoToPosition(DocumentWindow window) { }

        protected override IEnumerable<IOpenXmlPartSize> GetChildren(PresentationPart part)
        {
            var slideMasterIdList = part.Presentation.SlideMasterIdList;
            var list = slideMasterIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideMasterId>().ToList();
            for (var index = 0; index < list.Count; index++)
            {
                var masterId = list[index];
                // Relationships that do not resolve to a SlideMasterPart are skipped, but index
                // still advances, so ids keep list positions: when the second entry is skipped,
                // the third master still gets id 2.
                if (!(part.GetPartById(masterId.RelationshipId) is SlideMasterPart slideMaster)) continue;
                // Each master node builds its own layout children eagerly in its constructor.
                var slideMasterPartSize = new OpenXmlSlideMasterPartSize(slideMaster, index,
                    slideMaster.SlideMaster.CommonSlideData.Name);
                yield return slideMasterPartSize;
            }
        }
    }
}
