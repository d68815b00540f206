/*
 * Breaks one slide's storage into six category children: base, chart, diagram, embedded content,
 * images and other. Each holds the summed size of the related parts from GetPartsSize.
 * GoToPosition runs a view command whose id depends on the PowerPoint version. It then lets events
 * run and jumps to the slide whose SlideID equals this node's Id.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Helpers.ApplicationHelper;
using Microsoft.Office.Interop.PowerPoint;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlidePartSize : OpenXmlPartSize<SlidePart>
    {
        /// <summary>
        /// Every enumeration creates six new detail nodes in a fixed order, even when a category's
        /// parts sum to nothing.
        /// </summary>
        protected override IEnumerable<IOpenXmlPartSize> GetChildren( SlidePart slidePart )
        {
            // The base category adds two GetPartsSize results: one over the slide part itself and
            // its single optional parts, the other over the SlideParts collection.
            yield return new OpenXmlDetailPartSize( this, Properties.Resources.OpenXmlDetailType_Base, this.GetPartsSize(

                slidePart,
                slidePart.NotesSlidePart,
                slidePart.SlideCommentsPart,
                slidePart.ThemeOverridePart,
                slidePart.SlideSyncDataPart

            ) + this.GetPartsSize(

                    slidePart.SlideParts

            ) );

            yield return new OpenXmlDetailPartSize( this,
                Properties.Resources.OpenXmlDetailType_Chart,


                this.GetPartsSize(
            
                    slidePart.ChartParts

            ) );

            yield return new OpenXmlDetailPartSize( this,
                Properties.Resources.OpenXmlDetailType_Diagram,

                this.GetPartsSize(

                    slidePart.DiagramColorsParts,
                    slidePart.DiagramDataParts,
                    slidePart.DiagramLayoutDefinitionParts,
                    slidePart.DiagramPersistLayoutParts,
                    slidePart.DiagramStyleParts

            ) );

            yield return new OpenXmlDetailPartSize( this,
                Properties.Resources.OpenXmlDetailType_Embed,

                this.GetPartsSize(

                    slidePart.EmbeddedControlPersistenceBinaryDataParts,
                    slidePart.EmbeddedControlPersistenceParts,
                    slidePart.EmbeddedObjectParts,
                    slidePart.EmbeddedPackageParts

            ) );

            yield return new OpenXmlDetailPartSize( this,
                Properties.Resources.OpenXmlDetailType_Image,


                this.GetPartsSize(
            
                    slidePart.ImageParts

            ) );

            // Tags, VML drawings, web extensions and custom XML parts are counted together under
            // the other category.
            yield return new OpenXmlDetailPartSize( this,
                Properties.Resources.OpenXmlDetailType_Other,

                this.GetPartsSize(

                    slidePart.UserDefinedTagsParts,
                    slidePart.VmlDrawingParts,
                    slidePart.WebExtensionParts,
                    slidePart.CustomXmlParts
            ) );
        }

        public override void GoToPosition( DocumentWindow window )
        {
            var application = (Application)window.Application;
            // VersionHelper's result, cast to int, picks the ExecuteMso id: below 15 uses "1684",
            // and 15 or above uses "1626".
            string type = (int)VersionHelper.GetVersion( window.Application ) < 15 ? "1684" : "1626";

            application.CommandBars.ExecuteMso( type );
            DoEventsHelper.DoEvents();

            // The match is on SlideID, which stays the same when slides move, not on position.
            // GotoSlide then needs the slide's current SlideIndex, which is 1-based.
            Slide slide = ( (Presentation)window.Presentation ).Slides.Cast<Slide>().FirstOrDefault( o => o.SlideID == this.Id );
            if ( slide == null ) return;

            window.View.GotoSlide( slide.SlideIndex );
        }
    }
}
