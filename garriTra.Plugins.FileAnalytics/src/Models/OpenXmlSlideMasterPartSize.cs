/*
 * Builds the tree node for one slide master. Its children are that master's slide layouts, in the
 * order of SlideLayoutIdList. The constructor fills Children once, straight away, from GetChildren
 * and marks the node expanded. GoToPosition switches PowerPoint to slide master view and lets
 * pending events run. It then finds the Design whose Name equals this node's Name, which the
 * masters node sets to the theme name, and selects that design's first custom layout.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ApplicationHelper;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public sealed class OpenXmlSlideMasterPartSize : OpenXmlPartSize<SlideMasterPart>
    {
        public OpenXmlSlideMasterPartSize( SlideMasterPart part, int id, string name )
            : base( null, id, name )
        {
            this.IsExpanded = true;
            // GetChildren is enumerated here, during construction, so later changes to the package
            // are not reflected in Children.
            this.Children = new ObservableCollection<IOpenXmlPartSize>( this.GetChildren( part ) );
        }

        protected override IEnumerable<IOpenXmlPartSize> GetChildren( SlideMasterPart part )
        {
            List<SlideLayoutId> slideLayoutIds = part.SlideMaster.SlideLayoutIdList.Elements<SlideLayoutId>().ToList();
            for ( int i = 0; i < slideLayoutIds.Count; i++ )
            {
                SlideLayoutId slideLayoutId = slideLayoutIds[ i ];
                SlideLayoutPart slideLayoutPart = (SlideLayoutPart)part.GetPartById( slideLayoutId.RelationshipId.Value );
                // The list position i is passed as the layout's id, and CommonSlideData.Name is
                // converted to string for the node's name.
                yield return new OpenXmlSlideLayoutPartSize( this, slideLayoutPart, i, (string)slideLayoutPart.SlideLayout.CommonSlideData.Name );
            }
        }

        public override void GoToPosition( DocumentWindow window )
        {
            var application = (Application)window.Application;

            application.CommandBars.ExecuteMso( "ViewSlideMasterView" );
            // DoEvents lets the view switch be processed before Designs is read.
            DoEventsHelper.DoEvents();

            Design design = ( (Presentation)window.Presentation ).Designs.Cast<Design>().FirstOrDefault( o => o.Name == this.Name );
            if ( design == null ) return;

            // If the design has no custom layouts, FirstOrDefault returns null and nothing is
            // selected.
            design.SlideMaster.CustomLayouts.Cast<CustomLayout>().FirstOrDefault()?.Select();
        }
    }
}
