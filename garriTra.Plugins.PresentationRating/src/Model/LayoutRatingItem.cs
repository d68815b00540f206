/*
 * A rating check that passes only when every custom layout on every slide master is used by at
 * least one slide. On failure it sets a localized explanation. Its solve action navigates to the
 * address given at construction.
 */
using System.Linq;
using garriTra.Models.Session.Content;
using garriTra.Plugins.PresentationRating.Properties;
using garriTra.Theme.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using DocumentFormat.OpenXml.Packaging;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class LayoutRatingItem : RatingItem
    {
        public LayoutRatingItem(string title, int iconNumber, string mvxAddress)
            : base(title, iconNumber, mvxAddress)
        {
        }

        protected override bool Validate(Presentation presentation, PresentationDocument document)
        {
            var allLayouts = presentation.Designs.OfType<Design>()
                .SelectMany(design => design.SlideMaster.CustomLayouts.OfType<CustomLayout>());

            // Distinct collapses slides that share a layout, so each used layout appears once.
            var usedLayouts = presentation.Slides.OfType<Slide>().Select(slide => slide.CustomLayout).Distinct();

            // Except leaves the layouts that no slide uses, and any leftover makes the check fail.
            // A presentation whose masters define no custom layouts therefore passes.
            return !allLayouts.Except(usedLayouts).Any();
        }

        protected override void Solve()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate($"lornerix://{MvxAddress}");
        }

        /// <summary>
        /// A passing check leaves Result as it was.
        /// </summary>
        protected override void HandleIfValid()
        {
        }

        protected override void HandleIfInvalid()
        {
            Result = Resources.PresentationRating_Layout_InvalidDescription;
        }
    }
}
