/*
 * Builds the node for one slide. Its children are a fixed set of detail nodes, one per category,
 * each given the result of GetPartsSize over the slide's related parts in that category. Children
 * are built once in the constructor. GoToPosition selects the matching slide in a PowerPoint
 * window by Id.
 */
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlidePartSize : OpenXmlPartSize<SlidePart>
    {
        public OpenXmlSlidePartSize(IOpenXmlPartSize parent, SlidePart part, int id, string name)
            : base(parent, OpenXmlPartKind.Slide, id, name)
        {
            Children = new ObservableCollection<IOpenXmlPartSize>(GetChildren(part));
        }

        /// <summary>
        /// Seven nodes are yielded in a fixed order (Base, Chart, Diagram, Embed, Image, Media,
        /// Other), so Children always holds seven entries, even for categories with no parts.
        /// </summary>
        protected override IEnumerable<IOpenXmlPartSize> GetChildren(SlidePart slidePart)
        {
            // Base combines the slide part itself with its layout, comments, sync data and notes
            // parts, and adds the result of a second call over the user-defined tag parts.
            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Base,
                GetPartsSize(
                    slidePart,
                    slidePart.SlideLayoutPart,
                    slidePart.SlideCommentsPart,
                    slidePart.SlideSyncDataPart,
                    slidePart.NotesSlidePart
                ) + GetPartsSize(slidePart.UserDefinedTagsParts));

            // GetPartsOfType returns only parts that are directly related to this slide part, so
            // charts reached through other parts are not counted here.
            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Chart,
                GetPartsSize(slidePart.GetPartsOfType<ChartPart>()));

            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Diagram,
                GetPartsSize(
                    slidePart.GetPartsOfType<DiagramColorsPart>(),
                    slidePart.GetPartsOfType<DiagramDataPart>(),
                    slidePart.GetPartsOfType<DiagramLayoutDefinitionPart>(),
                    slidePart.GetPartsOfType<DiagramStylePart>(),
                    slidePart.GetPartsOfType<DrawingsPart>()
                )
            );

            // Theme override and VML drawing parts are counted under Embed, not under Other.
            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Embed,
                GetPartsSize(
                    slidePart.GetPartsOfType<EmbeddedPackagePart>(),
                    slidePart.GetPartsOfType<EmbeddedObjectPart>(),
                    slidePart.GetPartsOfType<ThemeOverridePart>(),
                    slidePart.GetPartsOfType<VmlDrawingPart>()
                )
            );

            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Image,
                GetPartsSize(slidePart.GetPartsOfType<ImagePart>()));

            // Several data part reference relationships can target the same media file. DistinctBy
            // keeps the first relationship for each Uri, so two relationships to one video
            // contribute a single DataPart.
            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Media,
                GetPartsSize(slidePart.DataPartReferenceRelationships
                    .DistinctBy(ships => ships.Uri)
                    .Select(t => t.DataPart)));

            yield return new OpenXmlDetailPartSize(this, OpenXmlPartKind.Other,
                GetPartsSize(
                    slidePart.GetPartsOfType<CustomXmlPart>(),
                    slidePart.GetPartsOfType<CustomXmlPropertiesPart>(),
                    slidePart.GetPartsOfType<ExtendedPart>()
                )
            );
        }
        public override void GoToPosition(DocumentWindow window)
        {
            // This matches only when Id holds PowerPoint's SlideID rather than a list position,
            // unlike the master node, which matches by name; when no slide matches, nothing is
            // selected.
            var view = window.Presentation.Slides.OfType<Slide>().FirstOrDefault(a => a.SlideID == Id);
            view?.Select();
        }
    }
}
