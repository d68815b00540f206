/*
 * Groups a presentation's slides under one expanded node. The constructor fills Children from
 * GetChildren, which yields one slide node per slide id that resolves to a slide part.
 */
using System.Linq;

namespace garriTra.Plugins.FileAnalytics.Models;

[global::JetBrains.Annotations.UsedImplicitly(global::JetBrains.Annotations.ImplicitUseTargetFlags.WithMembers)]
public sealed class OpenXmlSlidesPartSize : OpenXmlPartSize<global::DocumentFormat.OpenXml.Packaging.PresentationPart>
{
    public OpenXmlSlidesPartSize(
        global::DocumentFormat.OpenXml.Packaging.PresentationPart part)
        :
        base(default, OpenXmlPartKind.Slides, default, "")
    {
        IsExpanded = true;
        Children = new global::System.Collections.ObjectModel.ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
    }


    protected override global::System.Collections.Generic.IEnumerable<IOpenXmlPartSize> GetChildren(global::DocumentFormat.OpenXml.Packaging.PresentationPart presentationPart)
    {
        // A missing slide id list becomes an empty list, so a presentation without one gives no
        // children.
        global::System.Collections.Generic.List<global::DocumentFormat.OpenXml.Presentation.SlideId> list = presentationPart.Presentation.SlideIdList?.Elements<global::DocumentFormat.OpenXml.Presentation.SlideId>().ToList() ?? new global::System.Collections.Generic.List<global::DocumentFormat.OpenXml.Presentation.SlideId>();

        for (int i = 0; i < list.Count; i++)
        {
            global::DocumentFormat.OpenXml.Presentation.SlideId slideId = list[i];
            // Ids whose relationship is not a SlidePart are skipped, but i still advances, so
            // labels follow list position: if the second id is skipped, the third is still named
            // Slide 3.
            if (presentationPart.GetPartById(slideId.RelationshipId!) is not global::DocumentFormat.OpenXml.Packaging.SlidePart slidePart) continue;
            
            int id = (int)(slideId.Id!).Value;

            OpenXmlSlidePartSize child = new(this, slidePart, id, $"Slide {i + 1}");

            yield return child;
        }
    }


    public override void GoToPosition(global::Microsoft.Office.Interop.PowerPoint.DocumentWindow window)
    {
    }

}
