/*
 * Decides whether a PowerPoint file passes the guide rating by reading its guide positions through
 * the Open XML SDK. Validate asks FindAllGuides for one guide set at a time and passes as soon as
 * HasValidGuides accepts any set. The first set comes from the document's slide view properties,
 * and a second comes from slide master extensions unless the application version says otherwise.
 * Solve opens the guide result view through the MvvmCross navigation service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using MvvmCross;
using OxPre = DocumentFormat.OpenXml.Presentation;
using OxPrecal = DocumentFormat.OpenXml.Office2013.PowerPoint;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using PresentationPart = DocumentFormat.OpenXml.Packaging.PresentationPart;

using garriTra.Plugins.PresentationRating.ViewModels;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class GuideRatingItem : RatingItem
    {
        public GuideRatingItem()
            : base(RatingKind.Guide)
        {
        }

        protected override bool Validate(Presentation presentation, PresentationDocument document)
        {
            return FindAllGuides(document).Any(HasValidGuides);
        }

        /// <summary>
        /// Yields up to two sequences, either of which can be null when a part or element along the
        /// path is missing.
        /// </summary>
        private IEnumerable<IEnumerable<GuideModel>> FindAllGuides(PresentationDocument a)
        {
            var c = a.PresentationPart
                ?.ViewPropertiesPart
                ?.ViewProperties
                ?.GetFirstChild<SlideViewProperties>()
                ?.GetFirstChild<CommonSlideViewProperties>()
                ?.GetFirstChild<GuideList>()
                ?.OfType<DocumentFormat.OpenXml.Presentation.Guide>()
                .Select(f => new GuideModel(f.Orientation, f.Position));
            // This set is yielded first, so Validate can stop without the slide master sets ever
            // being built.
            yield return c;
            var applicationVersion = a.ExtendedFilePropertiesPart?.Properties?.ApplicationVersion?.Text;
            // A version such as "14.0" parses as 14 and ends the sequence here, while "16.0", or
            // any text that fails to parse, goes on to the master guides.
            if (double.TryParse(applicationVersion, out var pptversion) && pptversion < 15)
            {
                yield break;
            }

            // Guides from every qualifying slide master are flattened into a single set, not one
            // set per master.
            var guiList = a.PresentationPart
                ?.SlideMasterParts
                .Where(f => f.SlideMaster.GetFirstChild<SlideMasterExtensionList>() != null)
                .SelectMany(part =>
                {
                    var listEx = part.SlideMaster.GetFirstChild<SlideMasterExtensionList>()?
                        .OfType<SlideMasterExtension>();
                    if (listEx == null)
                    {
                        return Enumerable.Empty<GuideModel>();
                    }

                    return listEx.SelectMany(extension =>
                    {
                        var listGuide = extension.GetFirstChild<OxPrecal.SlideGuideList>()?
                            .OfType<DocumentFormat.OpenXml.Office2013.PowerPoint.ExtendedGuide>();
                        if (listGuide == null)
                        {
                            return Enumerable.Empty<GuideModel>();
                        }

                        return listGuide
                            .Select(guide => new GuideModel(guide.Orientation, guide.Position));
                    });
                });
            yield return guiList;
        }

        /// <summary>
        /// Runs the navigation without showing the rating result, which Validate has already
        /// produced.
        /// </summary>
        protected override async Task Solve()
        {
            var navigationService = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
            await navigationService.Navigate<GuideRatingResultViewModel>();
        }

        /// <summary>
        /// Null and empty sets fail the check.
        /// </summary>
        internal static bool HasValidGuides(IEnumerable<GuideModel> guides)
        {
            if (guides != null)
            {
                var list = guides.ToList();
                if (list.Count <= 0)
                {
                    return false;
                }

                // A set of exactly two guides fails only when the first is horizontal and the
                // second vertical; the same pair in reverse order passes.
                if (list.Count == 2 && list[0].Orientation == DocumentFormat.OpenXml.Presentation.DirectionValues.Horizontal && list[1].Orientation == DocumentFormat.OpenXml.Presentation.DirectionValues.Vertical)
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
