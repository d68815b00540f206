/*
 * Builds a tree node for one slide master in a presentation package, with one child node for each
 * slide layout that the master lists, and lets the user jump to that master in a live PowerPoint
 * window. The constructor passes a null parent, marks the node as expanded and fills Children once
 * from GetChildren, so later package changes are not reflected.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlideMasterPartSize : OpenXmlPartSize<SlideMasterPart>
    {
        public OpenXmlSlideMasterPartSize(SlideMasterPart part, int id, string name)
            : base(null, OpenXmlPartKind.SlideMaster, id, name)
        {
            IsExpanded = true;
            Children = new ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
        }
        protected override IEnumerable<IOpenXmlPartSize> GetChildren(SlideMasterPart part)
        {
            var slideLayoutIdList = part.SlideMaster.SlideLayoutIdList;
            var list = slideLayoutIdList?.Elements<SlideLayoutId>().ToList();
            // When the master has no SlideLayoutIdList, list is null and the lifted comparison
            // index < null is false, so no children are produced.
            for (int index = 0; index < list?.Count; index++)
            {
                var slideLayoutId = list[index];
                // This is a direct cast, so a relationship that resolves to any other part type
                // throws InvalidCastException.
                var slideLayoutPart = (SlideLayoutPart)part.GetPartById(slideLayoutId.RelationshipId.Value);
                // The id is the layout's position in the list, for example 0 for the first entry,
                // and not the numeric slide layout id.
                yield return new OpenXmlSlideLayoutPartSize(this, slideLayoutPart, index,
                    slideLayoutPart.SlideLayout.CommonSlideData.Name);
            }
        }
        public override void GoToPosition(DocumentWindow window)
        {
            // The design is matched by comparing its Name with the master's CommonSlideData name,
            // and the first match wins; when nothing matches, nothing is selected.
            var view = window.Presentation.Designs.OfType<Design>().FirstOrDefault(a => a.Name == Name);
            view?.SlideMaster.Select();
        }
    }
}
