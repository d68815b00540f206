/*
 * Passes only when every custom layout of every design's slide master is used by at least one
 * slide, read through PowerPoint interop. Solve opens the layout view.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class LayoutRatingItem : RatingItem
    {
        public LayoutRatingItem() : base(RatingKind.Layout)
        {
        }

        protected override bool Validate(Microsoft.Office.Interop.PowerPoint.Presentation presentation, DocumentFormat.OpenXml.Packaging.PresentationDocument document)
        {
            var layouts = presentation.Designs.OfType<Microsoft.Office.Interop.PowerPoint.Design>()
                .SelectMany(design => design.SlideMaster.CustomLayouts.OfType<Microsoft.Office.Interop.PowerPoint.CustomLayout>());

            var usedLayouts = presentation.Slides.OfType<Microsoft.Office.Interop.PowerPoint.Slide>()
                .Select(slide => slide.CustomLayout)
                .Distinct();

            // Example: three layouts with slides using two leaves one unused, giving false; a
            // presentation with no designs yields no layouts and passes.
            return !layouts.Except(usedLayouts).Any();
        }

        protected override async Task Solve()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LayoutViewModel>();
        }
    }
}
