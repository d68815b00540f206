/*
 * Builds the size node for one slide layout part. Its children are six category nodes: base,
 * chart, diagram, embed, image and other. Each category node holds the summed compressed size of
 * the matching related parts. Assigning them in the constructor sets this node's Size to their
 * total. Navigation selects the layout by name under the design whose name matches the parent
 * node.
 */
using DocumentFormat.OpenXml.Packaging;
using garriTra.Helpers.ApplicationHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlideLayoutPartSize : OpenXmlPartSize<SlideLayoutPart>
    {
        public OpenXmlSlideLayoutPartSize(IOpenXmlPartSize parent, SlideLayoutPart part, int id, string name) : base(parent, id, name)
        {
            // ObservableCollection enumerates the iterator immediately, so every child size is
            // measured during construction.
            Children = new ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
        }

        protected override IEnumerable<IOpenXmlPartSize> GetChildren(SlideLayoutPart slideLayoutPart)
        {
            // The base category counts the layout part itself, its theme override part (0 when
            // absent) and the slide parts related to this layout.
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Base, GetPartsSize(slideLayoutPart, slideLayoutPart.ThemeOverridePart) + GetPartsSize(slideLayoutPart.SlideParts));
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Chart, GetPartsSize(slideLayoutPart.ChartParts));
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Diagram, GetPartsSize(slideLayoutPart.DiagramColorsParts, slideLayoutPart.DiagramDataParts,
                    slideLayoutPart.DiagramLayoutDefinitionParts, slideLayoutPart.DiagramPersistLayoutParts, slideLayoutPart.DiagramStyleParts));
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Embed, GetPartsSize(slideLayoutPart.EmbeddedControlPersistenceBinaryDataParts,
                    slideLayoutPart.EmbeddedControlPersistenceBinaryDataParts, slideLayoutPart.EmbeddedControlPersistenceParts, slideLayoutPart.EmbeddedObjectParts, slideLayoutPart.EmbeddedPackageParts));
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Image, GetPartsSize(slideLayoutPart.ImageParts));
            yield return new OpenXmlDetailPartSize(this, Properties.Resources.OpenXmlDetailType_Other, GetPartsSize(slideLayoutPart.UserDefinedTagsParts, slideLayoutPart.VmlDrawingParts, slideLayoutPart.CustomXmlParts));
        }

        public override void GoToPosition(DocumentWindow window)
        {
            // Switches to normal view and pumps pending messages, so the view change takes effect
            // before a layout is selected.
            window.Application.CommandBars.ExecuteMso("NormalViewUnthumbnailButton");
            DoEventsHelper.DoEvents();
            // The parent node's name is matched against design names; if no design matches,
            // nothing is selected.
            var design = window.Presentation.Designs.Cast<Design>().FirstOrDefault(o => o.Name == Parent.Name);
            if (design is null)
            {
                return;
            }

            // Layouts are matched by this node's name. Among duplicates the first match wins, and
            // when there is no match the selection stays unchanged.
            var customLayout = design.SlideMaster.CustomLayouts.Cast<CustomLayout>().FirstOrDefault(o => o.Name == Name);

            customLayout?.Select();
        }
    }
}
